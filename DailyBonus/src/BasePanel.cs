/*
 * Popup panel base that scales a container in and out with DOTween, blocks input with a mask layer
 * during the animation, and plays short sounds loaded from Resources. A subclass starts Open
 * itself. Open scales the container up from zero, fires OnOpened, waits for DoBtnActions, then
 * calls OnOpenReady and lowers the mask. Start wires closeBtn to Close, which shrinks the
 * container to zero, moving it toward mOrigin if that is set. Close then fires OnClosed and
 * destroys the GameObject.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TORVILOR.MODULE;

public class BasePanel : MonoBehaviour
{
	public RectTransform container;    
	public RectTransform maskLayer;
    public RectTransform maskLoadingLayer;

	public Graphic closeBtn;

	[System.NonSerialized]
	public System.Action OnOpened;

    [System.NonSerialized]
    public System.Action OnClosed;

    /// <summary>
    /// Transform the panel returns toward on close. Subclasses set it, and null means the container
    /// shrinks in place.
    /// </summary>
    protected Transform mOrigin = null;
    
    private RectTransform mRectTransform { get { return GetComponent<RectTransform>(); } }
	private AudioSource mAudioSource { get { return GetComponent<AudioSource>(); } }

	protected virtual IEnumerator Start()
	{
		if (closeBtn)
		{
			// Clearing first means the button only ever runs this one handler.
			EventTriggerListener.Get(closeBtn.gameObject).OnUnityClick.RemoveAllListeners();
			EventTriggerListener.Get(closeBtn.gameObject).OnUnityClick.AddListener(() =>
				{
					PlaySound("close");
					closeBtn.DOKill();
					closeBtn.rectTransform.DOShakeScale(0.3f, 1.1f);
					StartCoroutine(Close(mOrigin));
				});
		}

		yield return null;
	}

	protected virtual void OnOpenReady()
    {

    }

	protected void ChangeMask(bool isOpen, bool isShowLoading = false)
	{
		maskLayer.gameObject.SetActive(isOpen);
        if (maskLoadingLayer)
        {
            maskLoadingLayer.gameObject.SetActive(isShowLoading);
        }
	}

    protected void PlaySound(string clipName)
	{
		// Requests made while a clip is still playing are dropped, not queued. The previous clip
		// is unloaded before the new one is loaded.
		if (mAudioSource && !mAudioSource.isPlaying)
		{
            if (mAudioSource.clip)
            {
                Resources.UnloadAsset(mAudioSource.clip);
            }

            AudioClip clip = Resources.Load<AudioClip>(clipName);
		    mAudioSource.clip = clip;

		    mAudioSource.PlayOneShot(clip);   
		}
	}

	private IEnumerator Close(Transform target = null)
	{
		PlaySound("popup");
		var t = 0.2f;

		if(t <= 0)
		{
			if (OnClosed != null)
			{
				OnClosed();
			}
			Destroy(gameObject);
			yield return null;
		}
		else
		{
			// The mask goes up for the close animation and is never lowered, because the object is
			// destroyed afterwards.
			ChangeMask(true);
			
			if (target)
				container.DOMove(target.position, t);
			
			yield return container.DOScale(Vector3.zero, t).WaitForCompletion();

			if (OnClosed != null)
			{
				OnClosed();
			}

			Destroy(gameObject);	
		}
	}

	protected IEnumerator Open(Transform target = null)
	{
		ChangeMask(true);
		
		container.localScale = Vector3.zero;
		if (target)
		{
			// The panel snaps to the target and then tweens to anchored (0, 20), so it appears to
			// fly out from the target.
			mRectTransform.position = target.position;
			mRectTransform.DOAnchorPos(Vector2.zero + Vector2.up * 20, 0.5f);
		}

		if (OnOpened != null)
			OnOpened();

		PlaySound("popup");
		
		yield return container.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();

		// The mask stays up until this subclass hook finishes, so no clicks land mid-animation.
		yield return DoBtnActions();

		OnOpenReady();

		ChangeMask(false);
	}

    protected virtual IEnumerator DoBtnActions()
    {
        yield return null;
    }

    public void Close()
    {
        StartCoroutine(Close(mOrigin));
    }
}
