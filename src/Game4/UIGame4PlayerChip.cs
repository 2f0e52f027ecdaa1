using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// How chips leave a seat.
/// </summary>
public enum Enum_PotChipType
{
    FOLD,
}

/// <summary>
/// A pile of chips at a seat: it shows its amount where it lies, flies to the pot and is then
/// hidden.
/// </summary>
public class UIGame4PlayerChip : MonoBehaviour
{
    public const float FLY_TIME = 0.4f;

    [SerializeField]
    private Text mChipText;

    private Vector3 mHomePosition;

    private long mChips;

    private void Awake()
    {
        mHomePosition = transform.localPosition;
    }

    /// <summary>
    /// Back at its place, full size and empty.
    /// </summary>
    public void Init()
    {
        transform.localPosition = mHomePosition;
        transform.localScale = Vector3.one;
        HideChips();
    }

    public void HideChips()
    {
        mChips = 0L;
        mChipText.text = string.Empty;
        gameObject.SetActive(false);
    }

    public void ShowChips(long chips)
    {
        mChips = chips;
        mChipText.text = WriteAllCoinData.coinFomat(chips);
        transform.localPosition = mHomePosition;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The chips join the pile at the seat; with toPot they go on to the table's pot.
    /// </summary>
    public void FlayChipsToPotOrSelf(Enum_PotChipType type, long chips, bool toPot)
    {
        ShowChips(mChips + chips);
        if (toPot && UIGame4Root.GetInstance() != null)
        {
            FlyTo(UIGame4Root.GetInstance().GetPotTransform(), FLY_TIME);
        }
    }

    public Tween FlyTo(Transform target, float time)
    {
        return transform.DOMove(target.position, time).OnComplete(Init);
    }
}
