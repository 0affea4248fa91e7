using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// On/off button (the board's erase mode): a left click flips IsChecked; CheckMark shows while it
/// is on, and each change of IsChecked, by a click or by the code, raises onClick.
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
            bool changed = isChecked != value;
            isChecked = value;
            if (CheckMark != null)
                CheckMark.SetActive(value);
            if (changed)
                onClick.Invoke();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Static.Static_RuntimeVariable.LockUserInput || eventData.button != PointerEventData.InputButton.Left)
            return;
        IsChecked = !IsChecked;
    }
}
