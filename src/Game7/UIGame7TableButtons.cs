using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>
    /// The table's buttons: leave, the data pages, the chips to bet with and the bet actions.
    /// </summary>
    public class UIGame7TableButtons : MonoBehaviour
    {
        [SerializeField] private Button mLeaveButton;
        [SerializeField] private Button mStatisticButton;
        [SerializeField] private Button mHistoryButton;
        [SerializeField] private Button mPayoutButton;
        [SerializeField] private Button mLimitButton;
        [SerializeField] private Button m2xButton;
        [SerializeField] private Button mClearButton;
        [SerializeField] private Button mSameButton;
        [SerializeField] private Button mUndoButton;
        [SerializeField] private Button mConfirmButton;
        [SerializeField] private RectTransform mChipsContent;
        [SerializeField] private GameObject mChipPrefab;
        [SerializeField] private Sprite mNormalSprite;
        [SerializeField] private Sprite mSelectedSprite;

        private Tweener mChipsTween;

        public void MyStart()
        {
            UIGame7Root root = UIGame7Root.Instance;
            mLeaveButton.onClick.AddListener(root.SendLeaveRequest);
            mStatisticButton.onClick.AddListener(() => root.SendDataRequest("统计"));
            mHistoryButton.onClick.AddListener(() => root.SendDataRequest("历史"));
            mPayoutButton.onClick.AddListener(root.HandlePayoutClick);
            mLimitButton.onClick.AddListener(root.HandleLimitClick);
            m2xButton.onClick.AddListener(root.Send2XBet);
            mClearButton.onClick.AddListener(root.SendClearBet);
            mSameButton.onClick.AddListener(root.SendSameBet);
            mUndoButton.onClick.AddListener(root.SendUndoBet);
            mConfirmButton.onClick.AddListener(root.SendConfirmBet);
        }

        /// <summary>
        /// One chip per value, named after it. The chip chosen before stays chosen if the room
        /// still has it, otherwise the first one is.
        /// </summary>
        public void Init(long[] blindShow)
        {
            foreach (Transform chip in mChipsContent)
            {
                Destroy(chip.gameObject);
            }
            if (blindShow == null || blindShow.Length == 0)
            {
                return;
            }
            int chosen = Math.Max(0, Array.IndexOf(blindShow, UIGame7Root.Instance.CurOneChips));
            GameObject chosenChip = null;
            for (int i = 0; i < blindShow.Length; i++)
            {
                long value = blindShow[i];
                GameObject chip = Instantiate(mChipPrefab, mChipsContent);
                chip.name = value.ToString();
                chip.SetActive(true);
                chip.GetComponentInChildren<Text>(true).text = UIGame7Config.GetKg(value);
                chip.GetComponent<Button>().onClick.AddListener(() => SelectChip(chip, value));
                chosenChip = i == chosen ? chip : chosenChip;
            }
            SelectChip(chosenChip, blindShow[chosen]);
        }

        private void SelectChip(GameObject chosen, long value)
        {
            UIGame7Root.Instance.SetOneChips(value);
            foreach (Transform chip in mChipsContent)
            {
                chip.GetComponent<Image>().sprite = chip.gameObject == chosen ? mSelectedSprite : mNormalSprite;
            }
        }

        /// <summary>
        /// Marks the data button of the page shown ("统计", "历史", "赔率", "限制"); empty marks none.
        /// </summary>
        public void ShowDataClickImg(string key)
        {
            mStatisticButton.image.sprite = key == "统计" ? mSelectedSprite : mNormalSprite;
            mHistoryButton.image.sprite = key == "历史" ? mSelectedSprite : mNormalSprite;
            mPayoutButton.image.sprite = key == "赔率" ? mSelectedSprite : mNormalSprite;
            mLimitButton.image.sprite = key == "限制" ? mSelectedSprite : mNormalSprite;
        }

        /// <summary>
        /// Nothing placed yet: only the repeat of the last round's bets.
        /// </summary>
        public void SetStartBetButtonShow()
        {
            SetBetButtons(false, true);
        }

        /// <summary>
        /// Unconfirmed stakes: double, clear, undo and confirm.
        /// </summary>
        public void SetMidBetButtonShow()
        {
            SetBetButtons(true, false);
        }

        /// <summary>
        /// Nothing left to confirm, or bets closed: no bet action.
        /// </summary>
        public void SetEndBetButtonShow()
        {
            SetBetButtons(false, false);
        }

        private void SetBetButtons(bool unconfirmed, bool same)
        {
            m2xButton.gameObject.SetActive(unconfirmed);
            mClearButton.gameObject.SetActive(unconfirmed);
            mUndoButton.gameObject.SetActive(unconfirmed);
            mConfirmButton.gameObject.SetActive(unconfirmed);
            mSameButton.gameObject.SetActive(same);
        }

        /// <summary>
        /// Brings the chips in, growing them when animate.
        /// </summary>
        public void ShowButtons(bool animate)
        {
            mChipsTween.Kill();
            mChipsContent.gameObject.SetActive(true);
            mChipsContent.localScale = animate ? Vector3.zero : Vector3.one;
            if (animate)
            {
                mChipsTween = mChipsContent.DOScale(Vector3.one, UIGame7Config.TweenTime);
            }
        }

        /// <summary>
        /// Takes the chips away, shrinking them first when animate.
        /// </summary>
        public void HideButtons(bool animate)
        {
            mChipsTween.Kill();
            if (animate && mChipsContent.gameObject.activeSelf)
            {
                mChipsTween = mChipsContent.DOScale(Vector3.zero, UIGame7Config.TweenTime).OnComplete(() => mChipsContent.gameObject.SetActive(false));
            }
            else
            {
                mChipsContent.gameObject.SetActive(false);
            }
        }
    }
}
