/*
 * Shows and hides a darkening overlay rect in the UI, fading its images between an inactive and an
 * active color. A caller passes either a world position and size, or a ReverseMaskTarget whose
 * rect the overlay copies before it is placed right after a chosen sibling or back under its
 * original parent. Showing activates the object and starts a fade-in coroutine. Hiding fades out,
 * deactivates the object and then runs the callback stored at show time. Each show or hide first
 * stops any fade that is still running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
  /// <summary>
  /// Describes where to put the overlay: offset grows its size and also shifts it when the target's
  /// pivot is off-center.
  /// </summary>
  [System.Serializable]
  public class ReverseMaskTarget
  {
    public RectTransform target;
    public RectTransform upperSiblingTransform;
    public Sprite maskGraphic;
    public Vector2 offset;
  }

  [AddComponentMenu("CommandoX/GUI/ReverseMask")]
  public class ReverseMask : MonoBehaviour
  {
    [SerializeField]
    private Color _inActiveMaskColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    [SerializeField]
    private Color _activeMaskColor = new Color(0.0f, 0.0f, 0.0f, 0.5f);
    [SerializeField]
    private RectTransform _rectTransform;
    [SerializeField]
    private Transform _originalParentTransform;
    [SerializeField]
    private Image _image;
    [SerializeField]
    private Image[] _maskImages;
    /// <summary>
    /// Fade progress per second of unscaled time; at 3.0 a full fade takes about a third of a
    /// second.
    /// </summary>
    [SerializeField]
    private float _animationSpeed = 3.0f;
    
    public bool IsVisible
    {
      get { return gameObject.activeSelf; }
    }

    private System.Action _hideCallback;
    
    public void ShowMask(Vector3 pos, Vector2 sizeDelta, System.Action hideCallback = null, Sprite maskGraphic = null)
    {
      _image.sprite = maskGraphic;

      // Without a sprite the main image stays at the inactive color, because the fade coroutines
      // tint it only when a sprite is set.
      if (!maskGraphic)
      {
        _image.color = _inActiveMaskColor;
      }
      
      _rectTransform.position = pos;
      _rectTransform.sizeDelta = sizeDelta;
      gameObject.SetActive(true);
      _hideCallback = hideCallback;
      StopAllCoroutines();
      StartCoroutine(ShowMaskCoroutine());
    }

    public void ShowMask(ReverseMaskTarget reverseMaskTarget, System.Action hideCallback = null)
    {
      // Parenting to the target first lets local position, rotation and scale be set relative to
      // it. SetParent keeps world placement, so the rect stays over the target after it is moved
      // below.
      _rectTransform.SetParent(reverseMaskTarget.target);
      _rectTransform.pivot = reverseMaskTarget.target.pivot;
      // The shift applies only on axes where the pivot is off-center: a pivot of (1, 0.5) with an
      // offset of (20, 10) gives a shift of (10, 0).
      _rectTransform.localPosition = Vector3.zero + new Vector3(reverseMaskTarget.offset.x * (_rectTransform.pivot.x - 0.5f), reverseMaskTarget.offset.y * (_rectTransform.pivot.y - 0.5f), 0.0f);
      _rectTransform.localRotation = Quaternion.identity;
      _rectTransform.localScale = Vector3.one;
      _rectTransform.sizeDelta = reverseMaskTarget.target.rect.size + reverseMaskTarget.offset;

      if (reverseMaskTarget.upperSiblingTransform)
      {
        _rectTransform.SetParent(reverseMaskTarget.upperSiblingTransform.parent);
        // Index + 1 puts the overlay right after that sibling, so it draws on top of it.
        _rectTransform.SetSiblingIndex(reverseMaskTarget.upperSiblingTransform.GetSiblingIndex() + 1);
      }
      else
      {
        _rectTransform.SetParent(_originalParentTransform);
      }
      
      ShowMask(hideCallback, reverseMaskTarget.maskGraphic);
    }

    public void ShowMask(System.Action hideCallback = null, Sprite maskGraphic = null)
    {
      _image.sprite = maskGraphic;

      if (!maskGraphic)
      {
        _image.color = _inActiveMaskColor;
      }
      
      gameObject.SetActive(true);
      _hideCallback = hideCallback;
      StopAllCoroutines();
      StartCoroutine(ShowMaskCoroutine());
    }

    public void HideMask()
    {
      // Hiding an inactive mask does nothing, and the callback does not run.
      if (!gameObject.activeSelf)
      {
        return;
      }
      
      StopAllCoroutines();
      StartCoroutine(HideMaskCoroutine());
    }

    private IEnumerator ShowMaskCoroutine()
    {
      float timer = 0.0f;
      bool continueLoop = true;

      while (continueLoop)
      {
        continueLoop = false;
        Color targetColor = Color.Lerp(_inActiveMaskColor, _activeMaskColor, timer);

        if (_image.sprite)
        {
          _image.color = targetColor;
        }
          
        for (int a = 0; a < _maskImages.Length; a++)
        {
          _maskImages[a].color = targetColor;
        }
        
        // Once timer reaches 1 the loop runs one more frame, so the final color is exactly the end
        // color.
        if (timer < 1.0f)
        {
          // Unscaled time keeps the fade running while Time.timeScale is zero.
          timer += Time.unscaledDeltaTime * _animationSpeed;
          timer = Mathf.Clamp01(timer);
          continueLoop = true;
        }

        yield return null;
      }
    }
    
    private IEnumerator HideMaskCoroutine()
    {
      float timer = 0.0f;
      bool continueLoop = true;

      while (continueLoop)
      {
        continueLoop = false;
        Color targetColor = Color.Lerp(_activeMaskColor, _inActiveMaskColor, timer);

        if (_image.sprite)
        {
           _image.color = targetColor;
        }

        for (int a = 0; a < _maskImages.Length; a++)
        {
          _maskImages[a].color = targetColor;
        }
        
        if (timer < 1.0f)
        {
          timer += Time.unscaledDeltaTime * _animationSpeed;
          timer = Mathf.Clamp01(timer);
          continueLoop = true;
        }

        yield return null;
      }
      
      // Deactivation comes before the callback, so IsVisible already reads false when the callback
      // runs.
      gameObject.SetActive(false);

      if (_hideCallback != null)
      {
        _hideCallback();
      }
    }
  }
}
