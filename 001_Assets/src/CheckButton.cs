using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// On/off button (the board's erase mode): a left click flips IsChecked, shows CheckMark while it
/// is on and then raises onClick.
/// </summary>
public class CheckButton : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] public GameObject CheckMark;
    public UnityEvent onClick = new UnityEvent();
    bool isChecked;

    public bool IsChecked
    {
        get { return isChecked; }
        set
        {
            isChecked = value;
            if (CheckMark != null)
                CheckMark.SetActive(value);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Static.Static_RuntimeVariable.LockUserInput || eventData.button != PointerEventData.InputButton.Left)
            return;
        IsChecked = !IsChecked;
        onClick.Invoke();
    }
}
