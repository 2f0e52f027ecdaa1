/*
 * Lights or unlights a card through its first child object and passes pointer events on the card
 * to the cardManager held by UIGame14Root. A press goes to SelectCard and the pointer entering
 * goes to CancleSelect, each with the card's Transform.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class CardMove : MonoBehaviour, IPointerDownHandler , IPointerEnterHandler
{
    /// <summary>
    /// The card's first child; its active state shows whether the card is lit. Start caches it, and
    /// the setters fetch it themselves if they run before Start.
    /// </summary>
    private Transform select;
    public void chongzhi(bool a)
    {
        if (select == null)
        {
            select = this.transform.GetChild(0);
        }
        select.gameObject.SetActive(a);
    }
    public void SetSelected(bool a)
    {
        if(select == null)
        {
            select = this.transform.GetChild(0);
        }
        select.gameObject.SetActive(a);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        UIGame14Root.GetInstance().cardManager.SelectCard(this.transform);
    }

    void Start()
    {
        select = this.transform.GetChild(0);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        UIGame14Root.GetInstance().cardManager.CancleSelect(this.transform);
    }

    public void Twoselect(PointerEventData eventData)
    {
        UIGame14Root.GetInstance().cardManager.SelectCard(this.transform);
    }
    void Chongzhi()
    {
        select = this.transform.GetChild(0);
    } 
    public void Twocancle(PointerEventData eventData)
    {
        UIGame14Root.GetInstance().cardManager.CancleSelect(this.transform);
    }
}
