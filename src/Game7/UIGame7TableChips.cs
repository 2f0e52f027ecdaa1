/*
 * Drives a Game7 betting-table view. It picks one of three chip-layout items by table type,
 * forwards bet, highlight and mask calls to that item, and animates the table and chips between a
 * flat pose and a 3D pose with DOTween. SetTableType or Init must run first: it sets
 * CurTableChipsItem, which nearly every public method dereferences, and it routes the item's
 * clicks to handlers that pass non-negative indices to UIGame7Root. GetChipsImg maps bet totals to
 * a chip sprite using the blind levels from UIGame7Root. TableTo3D stores its tweens in four
 * arrays, and StopTween kills them before each new transition.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game7 {
public class UIGame7TableChips : MonoBehaviour {
    [SerializeField] private GameObject mTableMaskGo;
    [SerializeField] private GameObject mTableFrameGoH;
    [SerializeField] private GameObject mTableFrameGoV;
    [SerializeField] private GameObject mTableShaodwGo;
    [SerializeField] private UIGame7TableChipsItem mTableChipsItem24;
    [SerializeField] private UIGame7TableChipsItem mTableChipsItem36;
    [SerializeField] private UIGame7TableChipsItem mTableChipsItem50;
    [SerializeField] private RectTransform mTableImgH;
    [SerializeField] private RectTransform mTableImgV;
    [SerializeField] private GameObject mHighLightGo;
    [SerializeField] private Sprite[] mChipsSprite;
    [SerializeField] private Sprite mErrorBetSprite;
    [SerializeField] private Sprite mBlueBkgSprite;
    [SerializeField] private Sprite mBorderFullSprite;
    [SerializeField] private Sprite mBorderTornHSprite;
    [SerializeField] private Sprite mBorderTornVSprite;
    /// <summary>
    /// The active layout item, chosen by SetTableType or Init. It stays null until one of them
    /// runs, so every wrapper below throws if called earlier.
    /// </summary>
    private UIGame7TableChipsItem CurTableChipsItem;

    /// <summary>
    /// Each array holds the move, rotate and scale tweens in slots 0, 1 and 2, as filled by
    /// TableTo3DTween. StopTween and the OnComplete hook in TableTo3D depend on this slot order.
    /// </summary>
    private Tweener[] TableTweenersH = new Tweener[3];
    private Tweener[] TableTweenersV = new Tweener[3];
    private Tweener[] TableChipsTweenersH = new Tweener[3];
    private Tweener[] TableChipsTweenersV = new Tweener[3];

    private void Start() { }

    /// <summary>
    /// With isTween set, it starts three tweens of length UIGame7Config.TweenTime and stores them
    /// in t. Otherwise it snaps the transform and leaves t unchanged. The Vector2 pos sets
    /// localPosition with z = 0.
    /// </summary>
    private void TableTo3DTween(RectTransform rect, Vector2 pos, Vector3 rot, Vector3 scale, Tweener[] t, bool isTween) {
        if (isTween) {
            t[0] = rect.DOLocalMove(pos, UIGame7Config.TweenTime);
            t[1] = rect.DOLocalRotate(rot, UIGame7Config.TweenTime);
            t[2] = rect.DOScale(scale, UIGame7Config.TweenTime);
        } else {
            rect.localPosition = pos;
            rect.localRotation = Quaternion.Euler(rot.x, rot.y, rot.z);
            rect.localScale = scale;
        }
    }

    /// <summary>
    /// StartBet and EnableBet do the same thing, as do StopBet and DisableBet, and ClearAllChips
    /// and ClearAllBet.
    /// </summary>
    public void StartBet() { CurTableChipsItem.SetBetStatus(true); }
    public void ClearAllChips() { CurTableChipsItem.ClearAllBet(); }
    public void StopBet() { CurTableChipsItem.SetBetStatus(false); }

    public void ClearAllBet() { CurTableChipsItem.ClearAllBet(); }
    public void DisableBet() { CurTableChipsItem.SetBetStatus(false); }
    public void EnableBet() { CurTableChipsItem.SetBetStatus(true); }

    /// <summary>
    /// Init repeats these same steps. For T36 the frames use torn border sprites and the shadow
    /// Image is turned off; every other type gets the full border on both frames.
    /// </summary>
    public void SetTableType(Game7.enTableType type) {
        UIGame7TableChipsItem nOtherTableChips1 = null;
        UIGame7TableChipsItem nOtherTableChips2 = null;
        if (mTableFrameGoH && mTableFrameGoV) {
            var hImage = mTableFrameGoH.transform.GetComponent<Image>();
            var vImage = mTableFrameGoV.transform.GetComponent<Image>();
            var hSprite = mBorderFullSprite;
            var vSprite = mBorderFullSprite;
            // Example: with T36, hSprite becomes mBorderTornHSprite and vSprite becomes
            // mBorderTornVSprite.
            if (type == Game7.enTableType.T36) {
                hSprite = mBorderTornHSprite;
                vSprite = mBorderTornVSprite;
            }

            if (hImage) {
                hImage.sprite = hSprite;
            }

            if (vImage) {
                vImage.sprite = vSprite;
            }
        }

        if (type == Game7.enTableType.T24) {
            CurTableChipsItem = mTableChipsItem24;
            nOtherTableChips1 = mTableChipsItem36;
            nOtherTableChips2 = mTableChipsItem50;
        } else if (type == Game7.enTableType.T36) {
            CurTableChipsItem = mTableChipsItem36;
            nOtherTableChips1 = mTableChipsItem24;
            nOtherTableChips2 = mTableChipsItem50;
            // Only the shadow's Image component is disabled here. TableTo3D toggles the shadow
            // GameObject but never turns this Image back on.
            if (mTableShaodwGo) {
                var image = mTableShaodwGo.transform.GetComponent<Image>();
                if (image) {
                    image.enabled = false;
                }
            }
        } else {
            CurTableChipsItem = mTableChipsItem50;
            nOtherTableChips1 = mTableChipsItem36;
            nOtherTableChips2 = mTableChipsItem24;
        }

        // The unused layouts are deactivated so only one set of bet cells is visible and
        // clickable.
        if (nOtherTableChips1 != null) {
            nOtherTableChips1.gameObject.SetActive(false);
        }

        if (nOtherTableChips2 != null) {
            nOtherTableChips2.gameObject.SetActive(false);
        }

        if (CurTableChipsItem != null) {
            // Scale is reset to 1 in case an earlier 3D transition left the item scaled.
            CurTableChipsItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            CurTableChipsItem.gameObject.SetActive(true);
            CurTableChipsItem.Init(type);
            // These are plain assignments, so repeated calls replace the handlers rather than
            // adding more.
            CurTableChipsItem.onNumberClickEvent = HandleNumberBetClick;
            CurTableChipsItem.onExternClickEvent = HanldeExternBetClick;
        }
    }

    /// <summary>
    /// Kills every tween the last TableTo3D or TableChipsTo3D call stored, so a new transition does
    /// not run against an unfinished one.
    /// </summary>
    private void StopTween() {
        TableTweenersH[0].Kill();
        TableTweenersH[1].Kill();
        TableTweenersH[2].Kill();
        TableTweenersV[0].Kill();
        TableTweenersV[1].Kill();
        TableTweenersV[2].Kill();
        TableChipsTweenersH[0].Kill();
        TableChipsTweenersH[1].Kill();
        TableChipsTweenersH[2].Kill();
        TableChipsTweenersV[0].Kill();
        TableChipsTweenersV[1].Kill();
        TableChipsTweenersV[2].Kill();
    }

    public void RemoveHighLight() { CurTableChipsItem.RemoveAllHighLight(); }

    /// <summary>
    /// Negative indices are logged and dropped. Any other index is sent to UIGame7Root as an
    /// extern-area bet.
    /// </summary>
    private void HanldeExternBetClick(int idx) {
        if (idx < 0) {
            Debug.LogError("bet index error : " + idx);
            return;
        }

        UIGame7Root.Instance.SendExternClickBet(idx);
    }

    /// <summary>
    /// Drops the serialized and cached references when the component is destroyed. The tween arrays
    /// are cleared too, so StopTween and TableTo3D must not run afterwards.
    /// </summary>
    private void OnDestroy() {
        mTableChipsItem24 = null;
        mTableChipsItem36 = null;
        mTableChipsItem50 = null;
        mTableImgH = null;
        mTableImgV = null;
        mChipsSprite = null;
        mErrorBetSprite = null;
        CurTableChipsItem = null;
        TableTweenersH = null;
        TableTweenersV = null;
        TableChipsTweenersH = null;
        TableChipsTweenersV = null;
        mHighLightGo = null;
        mTableMaskGo = null;
        mTableFrameGoH = null;
        mTableFrameGoV = null;
        mTableShaodwGo = null;
    }

    /// <summary>
    /// HideTableMask and HideMask do the same thing, as do ShowTableMask and ShowMask.
    /// </summary>
    public void HideTableMask() { mTableMaskGo.SetActive(false); }

    public void RemoveAllBlueImg() { CurTableChipsItem.RemoveAllBlueImg(); }

    /// <summary>
    /// Negative indices are logged and dropped. Any other index is sent to UIGame7Root as a number
    /// bet.
    /// </summary>
    private void HandleNumberBetClick(int idx) {
        if (idx < 0) {
            Debug.LogError("bet index error : " + idx);
            return;
        }

        UIGame7Root.Instance.SendNumberClickBet(idx);
    }

    public Sprite GetBlueSprite() { return mBlueBkgSprite; }

    /// <summary>
    /// Picks a chip sprite from the sum of both bets and the blind levels in CurAllBlind. An error
    /// flag always wins. An empty bet, or no blind list, gives sprite 0. A total below the first
    /// blind gives the last sprite.
    /// </summary>
    public Sprite GetChipsImg(long unconfirmed, long confirmed, Image lighting, bool error = false) {
        if (error) {
            return mErrorBetSprite;
        }

        int nCurNumIdx = 0;
        for (int index = 0; index < mChipsSprite.Length; index++) {
            if (lighting.sprite == mChipsSprite[index]) {
                nCurNumIdx = index;
                break;
            }
        }

        int nSpriteIdx = -1;
        if (UIGame7Root.Instance.CurAllBlind == null) {
            return mChipsSprite[0];
        }

        // A value of -1 counts as no bet, so -1 and 0 give the same total.
        unconfirmed = (unconfirmed == -1) ? 0 : unconfirmed;
        confirmed = (confirmed == -1) ? 0 : confirmed;
        long total = unconfirmed + confirmed;
        if (total == 0) {
            return mChipsSprite[0];
        }

        if (total < UIGame7Root.Instance.CurAllBlind[0]) {
            return mChipsSprite[mChipsSprite.Length - 1];
        }

        // Stays true unless CurOneChips equals one of CurAllBlind[0] through
        // CurAllBlind[Length-2]. When it stays true, the last sprite is returned no matter where
        // the total falls.
        bool hasSpecial = true;
        if (UIGame7Root.Instance.CurAllBlind != null) {
            // Looks for a bracket [blind[i], blind[i+1]) that holds the total, for i up to
            // Length-3. Example with blinds {10,50,100,500}: a total of 60 matches i = 1, so
            // nSpriteIdx is 1.
            for (int i = 0; i < UIGame7Root.Instance.CurAllBlind.Length - 2; i++) {
                if (UIGame7Root.Instance.CurAllBlind[i] <= total &&
                    total < UIGame7Root.Instance.CurAllBlind[i + 1]) {
                    nSpriteIdx = i;
                }

                if (UIGame7Root.Instance.CurOneChips == UIGame7Root.Instance.CurAllBlind[i]) {
                    hasSpecial = false;
                }
            }

            // When no bracket matched, the index becomes Length-2. With blinds {10,50,100,500},
            // any total from 100 upward gives index 2.
            nSpriteIdx = (nSpriteIdx == -1) ? UIGame7Root.Instance.CurAllBlind.Length - 2 : nSpriteIdx;
            // The loop stops before Length-2, so this checks that last candidate blind against the
            // current chip value separately.
            if (UIGame7Root.Instance.CurOneChips ==
                UIGame7Root.Instance.CurAllBlind[UIGame7Root.Instance.CurAllBlind.Length - 2]) {
                hasSpecial = false;
            }
        }

        if (hasSpecial) {
            return mChipsSprite[mChipsSprite.Length - 1];
        }

        return mChipsSprite[nSpriteIdx];
    }

    /// <summary>
    /// Only forwards to GetChipsImg with the same arguments.
    /// </summary>
    public Sprite GetChipsSprite(long unconfirmed, long confirmed, Image lighting, bool error = false) {
        return GetChipsImg(unconfirmed, confirmed, lighting, error);
    }

    public void HideMask() { mTableMaskGo.SetActive(false); }

    public void ShowMask() { mTableMaskGo.SetActive(true); }
    /// <summary>
    /// SetHighLight and SetValueHighLight both pass the single shared mHighLightGo, so showing one
    /// highlight reuses the same object.
    /// </summary>
    public void SetHighLight(int idx) { CurTableChipsItem.SetHighLightImage(mHighLightGo, idx, true); }

    /// <summary>
    /// TableChipsTo3D does the same thing. The horizontal table image and the horizontal chips rect
    /// share one pose, and so do the two vertical ones, which keeps the chips aligned over the
    /// table.
    /// </summary>
    public void TableTo3D(bool isTo3d, bool isTween) {
        StopTween();
        Vector2 moveTableH = isTo3d ? UIGame7Config.Table3DPositionH : Vector2.zero;
        Vector2 moveTableV = isTo3d ? UIGame7Config.Table3DPositionV : Vector2.zero;
        // This Vector2 is widened to a Vector3 with z = 0 for the rotation. The vertical pair is
        // always given zero rotation.
        Vector2 rot = isTo3d ? UIGame7Config.Table3DRotationH : Vector2.zero;
        Vector3 scaleH = isTo3d ? UIGame7Config.Table3DScaleH : Vector3.one;
        Vector3 scaleV = isTo3d ? UIGame7Config.Table3DScaleV : Vector3.one;
        TableTo3DTween(mTableImgH, moveTableH, rot, scaleH, TableTweenersH, isTween);
        TableTo3DTween(CurTableChipsItem.GetHorizontalRect(), moveTableH, rot, scaleH, TableChipsTweenersH, isTween);
        TableTo3DTween(mTableImgV, moveTableV, Vector2.zero, scaleV, TableTweenersV, isTween);
        TableTo3DTween(CurTableChipsItem.GetVerticalRect(), moveTableV, Vector2.zero, scaleV, TableChipsTweenersV,
            isTween);
        if (isTween) {
            // Slot 2 holds the vertical chips' scale tween. The frames, shadow and mask are
            // switched only when it finishes, so they change once the motion ends.
            TableChipsTweenersV[2].OnComplete(() => {
                mTableFrameGoH.gameObject.SetActive(isTo3d);
                mTableFrameGoV.gameObject.SetActive(isTo3d);
                mTableShaodwGo.gameObject.SetActive(isTo3d);
                mTableMaskGo.gameObject.SetActive(!isTo3d);
            });
        } else {
            mTableFrameGoH.gameObject.SetActive(isTo3d);
            mTableFrameGoV.gameObject.SetActive(isTo3d);
            mTableShaodwGo.gameObject.SetActive(isTo3d);
            mTableMaskGo.gameObject.SetActive(!isTo3d);
        }

        // Runs at once and does not wait for the tweens to finish.
        CurTableChipsItem.Set3DSpecialTransform(isTo3d);
    }

    public void SetValueHighLight(int totalValue) { CurTableChipsItem.SetHighLightImage(mHighLightGo, totalValue, true); }

    public void ShowTableMask() { mTableMaskGo.SetActive(true); }

    public void RemoveAllHighLight() { CurTableChipsItem.RemoveAllHighLight(); }

    /// <summary>
    /// Returns the same sprite as GetBlueSprite.
    /// </summary>
    public Sprite GetBlueBkgSprite() { return mBlueBkgSprite; }

    /// <summary>
    /// Does the same as TableTo3D.
    /// </summary>
    public void TableChipsTo3D(bool is3d, bool isTween) {
        StopTween();
        Vector2 moveTableH = is3d ? UIGame7Config.Table3DPositionH : Vector2.zero;
        Vector2 moveTableV = is3d ? UIGame7Config.Table3DPositionV : Vector2.zero;
        Vector2 rot = is3d ? UIGame7Config.Table3DRotationH : Vector2.zero;
        Vector3 scaleH = is3d ? UIGame7Config.Table3DScaleH : Vector3.one;
        Vector3 scaleV = is3d ? UIGame7Config.Table3DScaleV : Vector3.one;
        TableTo3DTween(mTableImgH, moveTableH, rot, scaleH, TableTweenersH, isTween);
        TableTo3DTween(CurTableChipsItem.GetHorizontalRect(), moveTableH, rot, scaleH, TableChipsTweenersH, isTween);
        TableTo3DTween(mTableImgV, moveTableV, Vector2.zero, scaleV, TableTweenersV, isTween);
        TableTo3DTween(CurTableChipsItem.GetVerticalRect(), moveTableV, Vector2.zero, scaleV, TableChipsTweenersV,
            isTween);
        if (isTween) {
            TableChipsTweenersV[2].OnComplete(() => {
                mTableFrameGoH.gameObject.SetActive(is3d);
                mTableFrameGoV.gameObject.SetActive(is3d);
                mTableShaodwGo.gameObject.SetActive(is3d);
                mTableMaskGo.gameObject.SetActive(!is3d);
            });
        } else {
            mTableFrameGoH.gameObject.SetActive(is3d);
            mTableFrameGoV.gameObject.SetActive(is3d);
            mTableShaodwGo.gameObject.SetActive(is3d);
            mTableMaskGo.gameObject.SetActive(!is3d);
        }

        CurTableChipsItem.Set3DSpecialTransform(is3d);
    }

    /// <summary>
    /// Does the same thing as RemoveAllBlueImg.
    /// </summary>
    public void ClearAllBlueImg() { CurTableChipsItem.RemoveAllBlueImg(); }

    /// <summary>
    /// SetOneBet and SetOneBetCount both forward the same arguments to the active item.
    /// </summary>
    public void SetOneBet(int key, long allTotal, long ownUnconfirmed, long ownConfirmed, bool isError = false) {
        CurTableChipsItem.SetOneBetCount(key, allTotal, ownUnconfirmed, ownConfirmed, isError);
    }

    public void SetOneBetCount(int key, long allTotal, long ownUnconfirmed, long ownConfirmed, bool isError = false) {
        CurTableChipsItem.SetOneBetCount(key, allTotal, ownUnconfirmed, ownConfirmed, isError);
    }

    /// <summary>
    /// Runs the same steps as SetTableType: sets the frame sprites, picks and activates one layout,
    /// deactivates the other two, and wires the click handlers.
    /// </summary>
    public void Init(enTableType tableType) {
        UIGame7TableChipsItem nOtherTableChips1 = null;
        UIGame7TableChipsItem nOtherTableChips2 = null;
        if (mTableFrameGoH && mTableFrameGoV) {
            var hImage = mTableFrameGoH.transform.GetComponent<Image>();
            var vImage = mTableFrameGoV.transform.GetComponent<Image>();
            var hSprite = mBorderFullSprite;
            var vSprite = mBorderFullSprite;
            if (tableType == Game7.enTableType.T36) {
                hSprite = mBorderTornHSprite;
                vSprite = mBorderTornVSprite;
            }

            if (hImage) {
                hImage.sprite = hSprite;
            }

            if (vImage) {
                vImage.sprite = vSprite;
            }
        }

        if (tableType == Game7.enTableType.T24) {
            CurTableChipsItem = mTableChipsItem24;
            nOtherTableChips1 = mTableChipsItem36;
            nOtherTableChips2 = mTableChipsItem50;
        } else if (tableType == Game7.enTableType.T36) {
            CurTableChipsItem = mTableChipsItem36;
            nOtherTableChips1 = mTableChipsItem24;
            nOtherTableChips2 = mTableChipsItem50;
            if (mTableShaodwGo) {
                var image = mTableShaodwGo.transform.GetComponent<Image>();
                if (image) {
                    image.enabled = false;
                }
            }
        } else {
            CurTableChipsItem = mTableChipsItem50;
            nOtherTableChips1 = mTableChipsItem36;
            nOtherTableChips2 = mTableChipsItem24;
        }

        if (nOtherTableChips1 != null) {
            nOtherTableChips1.gameObject.SetActive(false);
        }

        if (nOtherTableChips2 != null) {
            nOtherTableChips2.gameObject.SetActive(false);
        }

        if (CurTableChipsItem != null) {
            CurTableChipsItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            CurTableChipsItem.gameObject.SetActive(true);
            CurTableChipsItem.Init(tableType);
            CurTableChipsItem.onNumberClickEvent = HandleNumberBetClick;
            CurTableChipsItem.onExternClickEvent = HanldeExternBetClick;
        }
    }
}
}
