using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HorseFinishCapture : MonoBehaviour
{
    [SerializeField] Image previewWindow;
    [SerializeField] Image previewImage;

    bool IsFinished = false;

    Texture2D screenCapture;

    BoxCollider2D boxCollider2D;

    void OnEnable()
    {
        // The texture size must equal the capture rect below (400x225) so that ReadPixels fills it
        // exactly. It is made once and reused at each later enable.
        if (screenCapture == null)
            screenCapture = new Texture2D(400, 225, TextureFormat.RGB24, false);

        previewWindow.gameObject.SetActive(false);

        boxCollider2D = GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Only the first runner to touch the line is captured; IsFinished blocks later runners until
    /// ResetPreview.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        var collidHorse = collision.gameObject.GetComponent<Horses>();
        if (collidHorse != null && !IsFinished)
        {
            StartCoroutine(CaptureImage(collidHorse));
            IsFinished = true;
        }
    }

    public void ResetPreview()
    {
        if (!boxCollider2D) boxCollider2D = GetComponent<BoxCollider2D>();

        IsFinished = false;
        previewImage.sprite = null;
        previewWindow.gameObject.SetActive(false);

        // The line collider stays off for 2 seconds after a reset, so runners still touching it do
        // not trigger a capture right away.
        if (boxCollider2D != null) boxCollider2D.enabled = false;
        StartCoroutine(EnableCollider());
    }

    public void HidePreview()
    {
        previewWindow.gameObject.SetActive(false);
    }

    IEnumerator EnableCollider()
    {
        yield return new WaitForSeconds(2f);
        if (boxCollider2D != null) boxCollider2D.enabled = true;
    }

    IEnumerator CaptureImage(Horses collidHorse)
    {
        // ReadPixels reads the back buffer, so it must wait until the frame has finished
        // rendering.
        yield return new WaitForEndOfFrame();

        var captureArea = new Rect();
        captureArea.width = 400;
        captureArea.height = 225;
        var screenVertex = Camera.main.WorldToScreenPoint(collidHorse.transform.position);

        // The 400x225 window starts 100 pixels left of and below the runner's screen position, so
        // the runner is not centred in it; near an edge it is moved back inside the screen.
        captureArea.x = Mathf.Clamp(screenVertex.x - 100, 0, Screen.width - captureArea.width);
        captureArea.y = Mathf.Clamp(screenVertex.y - 100, 0, Screen.height - captureArea.height);

        screenCapture.ReadPixels(captureArea, 0, 0);
        screenCapture.Apply();

        var capturedSprite = Sprite.Create(
            screenCapture, new Rect(0, 0, screenCapture.width, screenCapture.height), new Vector2(0.5f, 0.5f), 100.0f);

        previewWindow.gameObject.SetActive(true);
        previewImage.sprite = capturedSprite;
    }
}
