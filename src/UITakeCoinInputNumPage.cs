/*
 * A numeric keypad popup that builds a whole number one digit at a time and hands it to a
 * callback. Init must run first: it hooks each digit button through EventTriggerListener and wires
 * the close, OK and delete buttons. Every key press changes mNowNum and then redraws the text with
 * coinFomat. OK hides the keypad and then passes the value to onInputOk, while Close hides it
 * without calling back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UITakeCoinInputNumPage : MonoBehaviour
{
    [SerializeField]
    private Button mCloseBtn;
    [SerializeField]
    private Button mOkBtn;
    [SerializeField]
    private Button mDeleteBtn;
    [SerializeField]
    private Button[] mNumberButton;

    [SerializeField]
    private Text mNumText;

    /// <summary>
    /// Receives the entered number when OK is pressed.
    /// </summary>
    public delegate void OnInputOk (long reVal);
    public OnInputOk onInputOk;

    /// <summary>
    /// The value being typed. Zero means nothing has been entered, and it is shown as empty text.
    /// </summary>
    private long mNowNum = 0;

    public void Init()
    {
        for (int i = 0; i < mNumberButton.Length; i++)
        {
            // The digit that each button adds comes from its GameObject name, which
            // HandleWordBtnEvent parses.
            EventTriggerListener.Get(mNumberButton[i].gameObject).onClick += HandleWordBtnEvent;
        }
        mCloseBtn.onClick.AddListener(HandleCloseEvent);
        mOkBtn.onClick.AddListener(HandleOkEvent);
        mDeleteBtn.onClick.AddListener(HandleDeleteEvent);
        mNumText.text = string.Empty;
    }

    private void HandleDeleteEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect("ButtonClick");
        // Integer division drops the last digit, so 1234 becomes 123. A single digit becomes 0,
        // which blanks the display.
        mNowNum = mNowNum / 10;
        UpdateNumberEvnet();
    }

    public void ClearNumberEvent()
    {
        mNowNum = 0;
        UpdateNumberEvnet();
    }

    private void HandleCloseEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect("ButtonClose");
        gameObject.SetActive(false);
    }

    void Start()
    {
    }

    public void ClearNum()
    {
        mNowNum = 0;
        UpdateNumberEvnet();
    }

    private void Update()
    {
        
    }

    void HandleOkEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect("ButtonClick");
        // The page is already inactive when the listener runs.
        gameObject.SetActive(false);
        if (onInputOk != null)
        {
            onInputOk(mNowNum);
        }
    }

    private void HandleWordBtnEvent(GameObject go, PointerEventData eventDate)
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect("ButtonClick");
        // The check uses the length of the formatted text, which includes any separators
        // coinFomat inserts, not the digit count. This keeps mNowNum well under the long
        // range.
        if (mNumText.text.Length < 18)
        {
            // Shifts the current value one decimal place and adds the button's digit. For example,
            // 12 followed by the button named "7" gives 127. int.Parse throws if a button name is
            // not an integer.
            mNowNum = mNowNum * 10 + int.Parse(go.name);
            UpdateNumberEvnet();
        }
    }

    void UpdateNumberEvnet()
    {
        // Zero is shown as blank rather than "0", both after a clear and before any input.
        if (mNowNum==0)
        {
            mNumText.text = string.Empty;
        }
        else
        {
            mNumText.text = WriteAllCoinData.coinFomat(mNowNum);
        }
    }
}
