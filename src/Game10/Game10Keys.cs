/// <summary>
/// Sounds of game 10; LocManager gives each member's clip name.
/// </summary>
public enum BANDERA
{
    BANDERADuQ_UICLOSE,
}
