using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Wraps the widget on its object (Button, Toggle, Image, Text, ScrollRect) for panels, which find
/// it by the object's name. Callbacks taking a MonoBehaviour get the component on the clicked object.
/// </summary>
public class UIBehaivour : MonoBehaviour
{
    public void AddButtonListener(UnityAction action)
    {
        GetComponent<Button>().onClick.AddListener(action);
    }

    public void AddButtonListener(UnityAction<MonoBehaviour> action)
    {
        GetComponent<Button>().onClick.AddListener(() => action(this));
    }

    public void RemoveButtonListener(UnityAction action)
    {
        GetComponent<Button>().onClick.RemoveListener(action);
    }

    public void AddToggleListener(UnityAction<bool, MonoBehaviour> action)
    {
        GetComponent<Toggle>().onValueChanged.AddListener((b) => action(b, this));
    }

    public void SetToggleIsOn(bool b)
    {
        GetComponent<Toggle>().isOn = b;
    }

    /// <summary>
    /// Every Button below this object calls action with itself when clicked.
    /// </summary>
    public void AddChildButtonCallBack(UnityAction<MonoBehaviour> action)
    {
        Button[] buttons = GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            Button btn = buttons[i];
            if (btn.gameObject != gameObject)
                btn.onClick.AddListener(() => action(btn));
        }
    }

    /// <summary>
    /// onUnlock runs when the Lock below this object opens; nothing is added when there is none.
    /// </summary>
    public void AddLockListener(UnityAction onUnlock)
    {
        Lock lk = GetLock();
        if (lk != null)
            lk.onUnlock.AddListener(onUnlock);
    }

    /// <summary>
    /// Asks the Lock below this object to open (the store or ad path); onUnlocked runs once it has.
    /// With no Lock left (already opened) onUnlocked runs at once.
    /// </summary>
    public void UnLock(UnityAction onUnlocked)
    {
        Lock lk = GetLock();
        if (lk != null)
            lk.OnBtnClickEvent(onUnlocked);
        else if (onUnlocked != null)
            onUnlocked();
    }

    Lock GetLock()
    {
        Lock[] locks = GetComponentsInChildren<Lock>(true);
        return locks.Length > 0 ? locks[0] : null;
    }

    public RectTransform GetRectTransform()
    {
        return GetComponent<RectTransform>();
    }

    public void SetImageSprite(Sprite s)
    {
        GetComponent<Image>().sprite = s;
    }

    public void SetImageColor(Color c)
    {
        GetComponent<Image>().color = c;
    }

    public Sprite GetSpriteFormImage()
    {
        return GetComponent<Image>().sprite;
    }

    public void SetImageRaycastTarget(bool b)
    {
        GetComponent<Image>().raycastTarget = b;
    }

    public void SetChildImageRaycstTarget(bool b)
    {
        Image[] images = GetComponentsInChildren<Image>(true);
        for (int i = 0; i < images.Length; i++)
            images[i].raycastTarget = b;
    }

    public void SetButtonInteractable(bool b)
    {
        GetComponent<Button>().interactable = b;
    }

    public void SetScaleZero(bool b)
    {
        transform.localScale = b ? Vector3.zero : Vector3.one;
    }

    /// <summary>
    /// Scales the object back to 1 over t seconds; yield it to wait for the end.
    /// </summary>
    public IEnumerator TransformScaleAction(float t)
    {
        yield return transform.DOScale(Vector3.one, t).WaitForCompletion();
    }

    public void SetText(string s)
    {
        GetComponent<Text>().text = s;
    }

    public void ChangeContent(RectTransform content)
    {
        GetComponent<ScrollRect>().content = content;
    }
}
