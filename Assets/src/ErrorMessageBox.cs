using System;
using Assets.scripts.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Dialog for errors that need an answer. The action button (wired to ButtonClick_Action) hands
/// the error's category to OnAction, which the scene wires to its OnSystemError_Handler; the close
/// button (wired to CloseError) only closes it.
/// </summary>
public class ErrorMessageBox : MonoBehaviour
{
    [Serializable]
    public class CategoryEvent : UnityEvent<ErrorCategory> { }

    [SerializeField] public Text txtTitle;
    [SerializeField] public Text txtMessage;
    [SerializeField] public Text txtActionButton;
    [SerializeField] public Image imgHeader;
    [SerializeField] public GameObject CloseButton;
    [SerializeField] public CategoryEvent OnAction = new CategoryEvent();

    ErrorCategory category;

    public void ShowError(string title, string message, ErrorSeverity severity, string actionText, ErrorCategory errorCategory, bool showClose = true)
    {
        category = errorCategory;
        txtTitle.text = title;
        txtMessage.text = message;
        txtActionButton.text = actionText;
        if (imgHeader != null)
            imgHeader.color = popupScript.SeverityColor(severity);
        CloseButton.SetActive(showClose);
        gameObject.SetActive(true);
    }

    public void ButtonClick_Action()
    {
        OnAction.Invoke(category);
    }

    public void CloseError()
    {
        gameObject.SetActive(false);
    }
}
