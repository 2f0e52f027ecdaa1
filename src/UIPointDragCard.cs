/*
 * Drives a card peek gesture: the player drags a card across a plane, and past a threshold the
 * card counts as opened and settles at an end position. Drag events move mCardGo from a start or
 * end anchor by a damped offset. That offset is clamped to a box with a blocked upper-left corner.
 * Releasing sets a flag that FixedUpdate uses to glide the card back to an anchor. GenerateCard
 * and DestroyCard reset the shared flags, and while the card can still be dragged, onClick needs a
 * double click.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class UIPointDragCard : MonoBehaviour
    ,IBeginDragHandler
    , IDragHandler
    , IEndDragHandler
    ,IPointerClickHandler
{

    [SerializeField]
    private GameObject mCardGo;

    [SerializeField]
    private Transform m_CardStartTf;

    [SerializeField]
    private Transform m_CardEndTf;

    /// <summary>
    /// Distance from the local origin, in x or z, at which releasing a drag opens the card.
    /// </summary>
    [SerializeField]
    private float m_OpenCardX = 0.32f;

    [SerializeField]
    private float m_OpenCardY = 0.19f;

    [SerializeField]
    private float m_CardMoveMultiple;

    public System.Action onClick;
    /// <summary>
    /// True while the card may still be dragged; cleared once the card opens or by DestroyCard and
    /// DestroyCardBack, and set again by GenerateCard.
    /// </summary>
    bool mIsDragCard = true;

    /// <summary>
    /// mIsDragBack asks FixedUpdate to glide the card to an anchor; mIsCardBack makes drags start
    /// from the end anchor instead of the start anchor.
    /// </summary>
    bool mIsDragBack = false;
    bool mIsCardBack = false;
    bool mIsDragNow = false;

    Vector2 moveOffset = new Vector2(0, 0);

    public float mBackSpeed = 10.0f;
    public float mMoveModulus = 20.0f;
    /// <summary>
    /// Chooses the glide target: the start anchor when true, the end anchor when false.
    /// </summary>
    bool mIsBackStart = true;

    /// <summary>
    /// Pointer position at drag start in the parent's local space; drag offsets are measured from
    /// it.
    /// </summary>
    Vector2 mMoucePtn = new Vector2(0, 0);

    /// <summary>
    /// Bounds for the card's local x and z, plus the corner x &lt;= -0.1 and z &gt;= 0.07 that the
    /// card may not enter.
    /// </summary>
    private float _fHandMaxPstX = 0.46f;
    private float _fHandMaxPstY = 0.38f;
    private float _fHandMinPstX = -0.46f;
    private float _fHandMinPstY = -0.38f;

    private float _fHandLimitLeftPstX = -0.1f;
    private float _fHandLimitUpPstY = 0.07f;

    private void Start()
    {

    }

    /// <summary>
    /// Ignores drags whose pointerDrag object has a different name, so only drags on this object
    /// are handled.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (eventData.pointerDrag.name != this.gameObject.name)
            return;
        moveOffset = Vector2.zero;

        mIsDragNow = true;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform.parent.gameObject.GetComponent<RectTransform>(), eventData.position,
            eventData.enterEventCamera, out mMoucePtn);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.pointerDrag.name != this.gameObject.name)
            return;

        // On release the card glides back. If it was pulled far enough, e.g. x = 0.35 when
        // m_OpenCardX is 0.32, it is marked opened: the glide target becomes the end anchor and
        // further drags are ignored.
        if (mIsDragCard)
        {
            mIsDragBack = true;
            moveOffset = Vector2.zero;

            if (Mathf.Abs(mCardGo.transform.localPosition.x) >= m_OpenCardX || Mathf.Abs(mCardGo.transform.localPosition.z) >= m_OpenCardY)
            {
                mIsCardBack = true;
                mIsBackStart = false;
                mIsDragCard = false;
            }
        }

        mIsDragNow = false;
    }


    private void OnEnable()
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.pointerDrag.name != this.gameObject.name)
            return;

        if (mIsDragCard == true)
        {
            mIsDragBack = false;

            Vector2 tempPoint = new Vector2();
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform.parent.gameObject.GetComponent<RectTransform>(), eventData.position,
                eventData.enterEventCamera, out tempPoint))
            {
                Vector2 moveV2 = tempPoint - mMoucePtn;
                Vector3 movePos = Vector3.zero;

                Vector3 movePos3 = Vector3.zero;

                // Keeps the drag direction but grows its length with the square root: a 5-unit
                // drag with mMoveModulus 20 becomes sqrt(5 * 20) = 10 units, and a 20-unit drag
                // only 20, so short drags move the card more readily than long ones. Screen y maps
                // to local z.
                moveV2 = moveV2.normalized * (Mathf.Sqrt(Mathf.Abs(Vector2.Distance(new Vector2(moveV2.x, moveV2.y), Vector2.zero)) * mMoveModulus));
                movePos3 = new Vector3(moveV2.x, 0, moveV2.y);
                movePos3 *= m_CardMoveMultiple;

                movePos = mCardGo.transform.localPosition;
                if (mIsCardBack == false)
                {
                    movePos = m_CardStartTf.localPosition + movePos3;
                }
                else
                {
                    movePos = m_CardEndTf.localPosition + movePos3;
                }

                {
                    movePos.x = Mathf.Clamp(movePos.x, _fHandMinPstX, _fHandMaxPstX);
                    movePos.z = Mathf.Clamp(movePos.z, _fHandMinPstY, _fHandMaxPstY);

                    // Pushes the card out of the blocked corner along the edge it approached from,
                    // judged by its current position. Example: current (-0.05, 0.05) and target
                    // (-0.2, 0.1) give xDis 0.1 and zDis 0.03, so z is held at 0.07 and the card
                    // slides along the lower edge of the corner.
                    if (movePos.x <= _fHandLimitLeftPstX && movePos.z >= _fHandLimitUpPstY)
                    {
                        if (mCardGo.transform.localPosition.x < _fHandLimitLeftPstX)
                        {
                            movePos.z = _fHandLimitUpPstY;
                        }
                        else if (mCardGo.transform.localPosition.z > _fHandLimitUpPstY)
                        {
                            movePos.x = _fHandLimitLeftPstX;
                        }
                        else
                        {
                            float xDis = _fHandLimitLeftPstX - movePos.x;
                            float zDis = movePos.z - _fHandLimitUpPstY;
                            if (xDis > zDis)
                            {
                                movePos.z = _fHandLimitUpPstY;
                            }
                            else if (xDis < zDis)
                            {
                                movePos.x = _fHandLimitLeftPstX;
                            }
                            else
                            {
                                movePos.x = _fHandLimitLeftPstX;
                                movePos.z = _fHandLimitUpPstY;
                            }
                        }
                    }



                    moveOffset = tempPoint - mMoucePtn;
                    mCardGo.transform.localPosition = movePos;
                }
            }
        }
    }
    private void OnDestroy() { }

    private float _fLastClickTime = -1;
    private float _fDoubleClickTimeInterval = 0.4f;

    /// <summary>
    /// While the card can still be dragged, onClick fires only for a second click within 0.4
    /// seconds of the previous one; once the card has opened, every click fires it. The time is
    /// stored on each click, even when nothing fires.
    /// </summary>
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        float fClickTime = Time.time;

        if (mIsDragCard)
        {
            Debug.LogFormat("last : {0} ---- cur : {1} ---- : clip time : {2} ", _fLastClickTime, fClickTime, fClickTime - _fLastClickTime);
            if (fClickTime - _fLastClickTime < _fDoubleClickTimeInterval && onClick != null)
            {
                onClick();
            }
        }
        else
        {
            if (onClick != null)
                onClick();
        }

        _fLastClickTime = fClickTime;
    }

    private void Update()
    {

    }

    /// <summary>
    /// Each physics step moves the card by a fraction mBackSpeed * Time.deltaTime of the remaining
    /// gap, e.g. 10 * 0.02 = 0.2 of the gap. Once both x and z are within 0.00375 of the anchor,
    /// the card snaps there and stops.
    /// </summary>
    private void FixedUpdate()
    {
        if (mIsDragBack)
        {
            {
                Vector3 backPos = mIsBackStart ? m_CardStartTf.localPosition : m_CardEndTf.localPosition;

                if (Mathf.Abs(mCardGo.transform.localPosition.x - backPos.x) <= 0.00375f)
                {
                    if (Mathf.Abs(mCardGo.transform.localPosition.z - backPos.z) <= 0.00375f)
                    {
                        mCardGo.transform.localPosition = backPos;
                        mIsDragBack = false;
                    }
                }

                mCardGo.transform.localPosition = Vector3.Lerp(mCardGo.transform.localPosition, backPos, mBackSpeed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Shows the card at the start anchor and makes it draggable again; mIsDragBack is set so
    /// FixedUpdate settles it on the anchor.
    /// </summary>
    public void GenerateCard()
    {
        this.gameObject.SetActive(true);
        mCardGo.transform.parent.gameObject.SetActive(true);

        mIsDragCard = true;
        mIsDragBack = true;
        mIsCardBack = false;
        mIsBackStart = true;
        mCardGo.transform.localPosition = m_CardStartTf.localPosition;

        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(EffectName.DOMINO_PEEP_CARD));


    }

    /// <summary>
    /// Hides the card and parks it at the end anchor with dragging off, so GenerateCard must run
    /// again before it reacts to drags.
    /// </summary>
    public void DestroyCard()
    {
        this.gameObject.SetActive(false);
        mCardGo.transform.parent.gameObject.SetActive(false);

        mIsDragCard = false;
        mIsDragBack = false;
        mIsCardBack = true;
        mIsDragNow = false;
        mCardGo.transform.localPosition = m_CardEndTf.localPosition;
    }

    public void DestroyCardBack()
    {
        this.gameObject.SetActive(false);
        mCardGo.transform.parent.gameObject.SetActive(false);

        mIsDragCard = false;
        mIsDragBack = false;
        mIsCardBack = true;
        mIsDragNow = false;
        mCardGo.transform.localPosition = m_CardEndTf.localPosition;
    }

    private void OnDisable()
    {
    }
}
