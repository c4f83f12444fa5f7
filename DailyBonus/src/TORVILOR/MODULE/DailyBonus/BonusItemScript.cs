/*
 * Animates one day cell of a daily bonus grid. Awake collapses the cell, its icon and its check
 * mark to zero scale. Show fills the texts and icon, scales the cell in, starts an idle pulse on
 * the icon and applies the given ItemState: a spinning light for PreGot, a mask and check mark for
 * Got. Clicking a PreGot cell invokes the click callback and runs DoGotEffect. That effect
 * reparents the icon to a shared gift root, resizes it to C.ITEM_BOUND, fades the root's graphic
 * in and then awaits the finish callback. SetState lets the owner change the state later.
 */
using System;
using System.Collections;
using ContainerCoreMain;
using DG.Tweening;
using TORVILOR.MODULE;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace TORVILOR.MODULE.DailyBonus {

public class BonusItemScript : MonoBehaviour
{
	public Image blockBg;
	public Image blockBgGlow;
	public RawImage item;
	public Image itemBg;
    public RawImage lightBg;
    public Image mask;
	public Text nameOfDay;
	public Image rightMark;
    public SortLayerHelperScript giftFly;
    public SortLayerHelperScript giftDay;

    private Sprite blockBgSprite;
    private Sprite itemBgSprite;
    private Sprite hBlockBgSprite;
    private Sprite hItemBgSprite;
    private string layerName;
	private Action mOnClickRightGift;
	private Func<IEnumerator> mOnGiftFinishMove;
	private ItemState mState;
	private RectTransform mTargetRoot;

    void Awake()
    {
	    // Starting at zero lets the scale tweens in Show grow the cell and icon from nothing.
	    transform.localScale = Vector3.zero;

        rightMark.transform.localScale = Vector3.zero;

        if (lightBg)
        {
            lightBg.gameObject.SetActive(false);
        }

        mask.gameObject.SetActive(false);
        item.gameObject.SetActive(true);
        blockBgGlow.gameObject.SetActive(false);

        item.transform.localScale = Vector3.zero;
    }

    public IEnumerator Show(
        string layerName,
        Font font, string nameOfDay, Color nameOfDayColor, 
        Texture2D itemIcon, 
		ItemState state,
		Sprite blockBgSprite,
		Sprite itemBgSprite, 
		RectTransform giftRoot, 
		System.Action clickCallback, 
		Func<IEnumerator> onGiftFinishMove, 
		System.Action onShowFinished
    )
    {
        this.layerName = layerName;
        this.nameOfDay.font = font;
        this.nameOfDay.text = nameOfDay;
        this.nameOfDay.color = nameOfDayColor;
        this.item.texture = itemIcon;
        // The size BestFit returns for the background's width, height and 0.95 becomes the icon's
        // size delta.
        Rect rect = itemIcon.BestFit(itemBg.rectTransform.rect.width, itemBg.rectTransform.rect.height, 0.95f);
        this.item.rectTransform.sizeDelta = rect.size;

		mTargetRoot = giftRoot;

		mState = state;    
		mOnClickRightGift = clickCallback;
		mOnGiftFinishMove = onGiftFinishMove;
		EventTriggerListener.Get(gameObject).OnUnityClick.RemoveAllListeners();
		EventTriggerListener.Get(gameObject).OnUnityClick.AddListener(OnClick);

        // The parameters shadow the fields here. The this. fields keep the prefab's original
        // sprites, which SetGotState restores. The h- fields take the passed-in sprites, which are
        // shown for PreGot.
        this.blockBgSprite = blockBg.sprite;
        this.itemBgSprite = itemBg.sprite;

        hBlockBgSprite = blockBgSprite;
        hItemBgSprite = itemBgSprite;

        if (state == ItemState.PreGot)
		{
            blockBgGlow.gameObject.SetActive(true);
			blockBg.sprite = blockBgSprite;
			itemBg.sprite = itemBgSprite;

            giftDay.gameObject.SetActive(true);
            giftDay.LayerName = layerName;
            // Day marker uses layer value 50. DoGotEffect later uses order 5 for the icon canvas
            // and 4 for the flying effect.
            giftDay.LayerValue = 50;
        }

        transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack);
        // Only the 0.25 s icon tween is awaited, so the cell's own 0.35 s scale-in may still be
        // running when the state is applied.
        yield return item.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutCubic).WaitForCompletion();
        // Idle pulse between full and 93% scale, yoyo-looping for practically the object's whole
        // life.
        item.transform.DOScale(Vector3.one * 0.93f, 1f).SetEase(Ease.InOutSine).SetLoops(Int32.MaxValue, LoopType.Yoyo);

		switch (state)
		{
			case ItemState.Got:
				yield return SetGotState();
				break;
			case ItemState.PreGot:
                if (lightBg)
				{
                    lightBg.gameObject.SetActive(true);
                    lightBg.transform.DOLocalRotate(Vector3.forward * 360, 2f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
				}
				break;
			case ItemState.Normal:
				break;
		}

		// Fires only after the state animation, for example after the check mark lands for Got.
		if (onShowFinished != null)
			onShowFinished();
    }

    public IEnumerator SetGotState()
    {
	    itemBg.sprite = itemBgSprite;
	    blockBg.sprite = blockBgSprite;
        
		mask.gameObject.SetActive(true);
		yield return rightMark.transform.DOScale(1, 0.25f).SetEase(Ease.OutBounce).WaitForCompletion();
	}    

	private void OnClick()
	{ 
        switch (mState)
		{
			case ItemState.Got:
                giftDay.gameObject.SetActive(false);
				break;
			case ItemState.PreGot:
				// The owner is notified before the got effect starts. mState itself is not changed
				// here.
				if (mOnClickRightGift != null)
				{
					mOnClickRightGift();
				}
                if (lightBg)
                {
                    lightBg.DOKill();
                    lightBg.gameObject.SetActive(false);
                }
				StartCoroutine(DoGotEffect());
                giftDay.gameObject.SetActive(false);
				break;
			case ItemState.Normal:
			    // Raycasts are off during the shake so repeated taps cannot stack shakes. The
			    // completion callback turns them back on.
			    GetComponent<Graphic>().raycastTarget = false;
			    item.rectTransform.DOShakeScale(0.3f, 0.3f, 50).SetEase(Ease.InOutBack).OnComplete(() => GetComponent<Graphic>().raycastTarget = true);
                break;
		}
	}

    public IEnumerator DoGotEffect()
    {
        // The gift root's Graphic starts transparent and fades to white only after the icon
        // arrives.
        Graphic blueLight = mTargetRoot.GetComponent<Graphic>();
        blueLight.color = Color.clear;
        item.rectTransform.SetParent(mTargetRoot);

        // A Canvas with overrideSorting lets the reparented icon sort on the given layer at order
        // 5, above the flying effect at 4.
        Canvas itemCanvas = item.gameObject.GetComponent<Canvas>();
        if (!itemCanvas)
        {
            itemCanvas = item.gameObject.AddComponent<Canvas>();
        }
        itemCanvas.overrideSorting = true;
        itemCanvas.sortingLayerName = layerName;
        itemCanvas.sortingOrder = 5;

        giftFly.gameObject.SetActive(true);
        giftFly.LayerName = itemCanvas.sortingLayerName;
        giftFly.LayerValue = 4;

        Rect rect = item.texture.BestFit(C.ITEM_BOUND.x, C.ITEM_BOUND.y, 1f);
        float time = 0.7f;
        item.rectTransform.DOSizeDelta(rect.size, time).SetEase(Ease.Linear);       
        // Both tweens last 0.7 s. The yield waits for the move to anchored (0, 35) under the root.
        yield return item.rectTransform.DOAnchorPos(Vector2.up * 35, time).SetEase(Ease.OutExpo).WaitForCompletion();     
        item.transform.localScale = Vector3.one;
        item.transform.DOScale(Vector3.one * 0.93f, 1f).SetEase(Ease.InOutSine).SetLoops(Int32.MaxValue, LoopType.Yoyo);
        giftFly.gameObject.SetActive(false);

        // After the fade-in to white, the root pulses between full and 70% brightness.
        yield return blueLight.DOColor(Color.white, 0.3f).WaitForCompletion();
        blueLight.DOColor(Color.white * 0.7f, 1f).SetEase(Ease.InOutSine).SetLoops(Int32.MaxValue, LoopType.Yoyo);
                
        if (mOnGiftFinishMove != null)
        {
            // The callback's enumerator is yielded, so this coroutine ends only after it
            // completes.
            yield return mOnGiftFinishMove();
        }
    }

	public void SetState(ItemState state)
	{
		mState = state;
		switch (state)
		{
			case ItemState.Got:
                giftDay.gameObject.SetActive(false);
				StartCoroutine(SetGotState());
				break;
			case ItemState.PreGot:
                // Restores the sprites passed to Show and clears the mask and check mark, undoing
                // a Got display.
                itemBg.sprite = hItemBgSprite;
                blockBg.sprite = hBlockBgSprite;
                mask.gameObject.SetActive(false);
                rightMark.transform.localScale = Vector3.zero;

                giftDay.gameObject.SetActive(true);
                giftDay.LayerName = layerName;
                giftDay.LayerValue = 50;
				break;
			case ItemState.Normal:
				break;
			default:
				// Any value outside the three handled states throws.
				throw new ArgumentOutOfRangeException("state", state, null);
		}
	}
}}
