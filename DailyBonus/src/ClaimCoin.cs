/*
 * Shows a rewarded-video offer popup. ClaimCoinManager instantiates a landscape or portrait prefab
 * under a canvas and calls ClaimCoinScript.Show, which fills the texts and runs the inherited Open
 * animation. Each frame, Update polls WJUtils until a reward video reports ready, then restyles
 * the get button, its texts and the video icon to match. Clicking the button while ready plays the
 * video under a fixed key. When WJUtils raises its close event, OnVideoPlayed receives 1 if that
 * key is unlocked and 0 otherwise. The close handler is subscribed in Start and removed in
 * OnDestroy.
 */
using ContainerCoreMain;
using DG.Tweening;
using LitJson;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TORVILOR.MODULE;

public class ClaimCoinManager
{
	public static ClaimCoinScript Show(bool isLandscape, Texture2D coinTex, int coinCount, System.Action<int> onVideoPlayed, Canvas renderCanvas = null, Transform tran = null)
	{
		if (renderCanvas == null)
		{
			// With no canvas given, the first active Canvas found in the scene becomes the parent.
			renderCanvas = Object.FindObjectOfType<Canvas>();
		}

		string resPath = isLandscape ? "ClaimCoinL" : "ClaimCoinP";
		GameObject go = Object.Instantiate(Resources.Load<GameObject>(resPath));
		ClaimCoinScript s = go.GetComponent<ClaimCoinScript>();
		s.transform.SetParent(renderCanvas.transform);
		s.transform.localScale = Vector3.one;
		// Uses the same upward offset of 20 that Open's anchor tween targets.
		s.transform.localPosition = Vector3.zero + Vector3.up * 20;
		
		s.Show(coinTex, onVideoPlayed, coinCount, tran);

		return s;
	}
}

public class ClaimCoinScript : BasePanel
{
    /// <summary>
    /// Lock key passed to WJUtils when the video plays. The close callback checks unlock state with
    /// whatever key it receives.
    /// </summary>
    private static readonly string mClaimCoin = "claimCoinKey";
    
	public Image getBtn;
	public Text btnText;
	public Text btnText1;
    public Text btnText2;
    public Text countText;
	public Text coinText;
    public Text closeTextBtn;
    
	public RawImage videoIcon;
	public RawImage coinIcon; 
    
    [System.NonSerialized]
    public System.Action<int> OnVideoPlayed;

    [System.NonSerialized]
    public System.Action OnStartPlayGetFreeRewardVideo;
    
	private Tweener getBtnAnim;

	/// <summary>
	/// Latches true once WJUtils reports a video ready, which stops the polling in Update. A click
	/// resets it to false.
	/// </summary>
	private bool isGetFreeRewardVideoReady;   

	public void Show(Texture2D coinTex, System.Action<int> onVideoPlayedCallback, int count, Transform tran = null)
	{
        mOrigin = tran;
		SetBtnText();

		coinIcon.texture = coinTex;
		coinIcon.SetNativeSize();

        OnVideoPlayed = onVideoPlayedCallback;

		coinText.text = I18N.Get("WANT_MORE_COINS");
		coinText.font = I18N.Font();

		countText.text = "+" + count;
		
		StartCoroutine(Open(tran));
	}

	private void SetBtnText(bool isNetworkOK = false)
	{
        // Until a video is ready, only btnText shows the connecting label. Once ready, it is
        // cleared and the two free-offer lines are shown instead.
        btnText.text = isNetworkOK ? string.Empty : I18N.Get("CONNECTING");
		btnText.font = I18N.Font();

	    btnText1.text = isNetworkOK ? I18N.Get("GET_FREE1") : string.Empty;
	    btnText1.font = I18N.Font();

	    btnText2.text = isNetworkOK ? I18N.Get("GET_FREE2") : string.Empty;
	    btnText2.font = I18N.Font();

	    if (isNetworkOK)
	    {
            // Colors are written as 0-255 values scaled to 0-1. For example, 170/255 is about
            // 0.667.
            btnText1.color = new Color(1f * 170 / 255, 1f * 101 / 255, 1f * 23 / 255);
            btnText2.color = btnText1.color;
	    }
        else
        {
            btnText.color = new Color(1f * 73 / 255, 1f * 73 / 255, 1f * 73 / 255);
        }
	}
	
	protected override IEnumerator Start()
	{
		// The get button stays hidden until OnOpenReady, after the open animation, so it cannot be
		// clicked mid-animation.
		getBtn.gameObject.SetActive(false);

        var closeClick = EventTriggerListener.Get(closeTextBtn.gameObject).OnUnityClick;
        closeClick.RemoveAllListeners();

        closeTextBtn.text = I18N.Get("NO_THANKS");
        closeTextBtn.font = I18N.Font();

	    closeClick.AddListener(() =>
		    {
                closeTextBtn.DOKill();
                closeTextBtn.rectTransform.DOShakeScale(0.3f, 1.1f);
				Close();
		    });

        // The no-thanks text appears only after a two-second delay.
        closeTextBtn.transform.localScale = Vector3.zero;
        closeTextBtn.transform.DOScale(Vector3.one, 0.3f).SetDelay(2).SetEase(Ease.OutBack);

		var getClick = EventTriggerListener.Get(getBtn.gameObject).OnUnityClick;
		getClick.RemoveAllListeners();
		getClick.AddListener(OnClickGet);

	    // Auto-kill is off so this one looping pulse survives being paused and played again by
	    // UpdateGetBtnState every frame.
	    getBtnAnim =
	        getBtn.rectTransform.DOScale(1.2f, 0.3f)
	              .SetEase(Ease.Linear)
	              .SetLoops(int.MaxValue, LoopType.Yoyo)
	              .SetAutoKill(false);

        WJUtils.OnGetFreeRewardVideoClose += OnFreeRewardVideoClose;
		// The base Start wires closeBtn, if one is assigned.
		yield return base.Start();
	}

	protected override void OnOpenReady()
    {
	    getBtn.gameObject.SetActive(true);
    }

    void Update()
	{
		if (!isGetFreeRewardVideoReady)
		{
            isGetFreeRewardVideoReady = WJUtils.IsGetFreeRewardVideoReady();
		}
        
		// Runs every frame, so button texts, fonts and sprites are reassigned each frame.
		UpdateGetBtnState(isGetFreeRewardVideoReady);
	}

	void OnDestroy()
    {
        WJUtils.OnGetFreeRewardVideoClose -= OnFreeRewardVideoClose;
    }

	private void OnFreeRewardVideoClose(string getFreeLockKey, int rewarded)
	{
        bool isUnlocked = WJUtils.IsGetFreeUnlocked(getFreeLockKey);
        if (OnVideoPlayed != null)
            OnVideoPlayed(isUnlocked ? 1 : 0);
	}

    private void OnClickGet()
    {
		if (isGetFreeRewardVideoReady)
		{
			isGetFreeRewardVideoReady = false;
			if (OnStartPlayGetFreeRewardVideo != null)
			{
				OnStartPlayGetFreeRewardVideo();
			}
            WJUtils.PlayGetFreeRewardVideo(mClaimCoin);
		}
    }

	private void UpdateGetBtnState(bool isNetworkOK)
	{
		SetBtnText(isNetworkOK);
		// The icon's texture name encodes its variant: "_cn" for Chinese and "_s" for not ready.
		// It is reloaded only when either flag disagrees with the current language or readiness.
		// For example, a ready, non-Chinese state loads "ClaimCoin/ads".
		bool isVideoTexCN = videoIcon.texture.name.Contains("_cn");
        bool isVideoTexReady = !videoIcon.texture.name.Contains("_s");
		if (isVideoTexCN != I18N.isChinese || isVideoTexReady != isNetworkOK)
		{
			videoIcon.texture = Resources.Load<Texture2D>("ClaimCoin/ads" + (!isNetworkOK ? "_s" : string.Empty) + (I18N.isChinese ? "_cn" : string.Empty));
		}

		if (isNetworkOK)
		{
			getBtnAnim.Play();
			getBtn.sprite = Resources.Load<Sprite>("ClaimCoin/f04");
		}
		else
		{
			getBtnAnim.Pause();
			getBtn.sprite = Resources.Load<Sprite>("ClaimCoin/f03");
		}
	}
}
