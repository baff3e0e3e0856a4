/*
 * Destroys its own game object as soon as it wakes. It also holds a layout routine that fits a
 * banner image to a 6.4 aspect ratio at the bottom of its parent, with the pivot at the middle of
 * the bottom edge.
 */
using UnityEngine;
using UnityEngine.UI;

// Класс, управляющий баннерной рекламой
[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform), typeof(Image), typeof(AspectRatioFitter))]
public class BannerScript : MonoBehaviour
{
    private RectTransform rectTransform;
    private AspectRatioFitter arf;


    // Будет ли баннер горизонтальным
	private bool isHorizontal = true;


	void Awake () {
        Destroy(gameObject);
    }

    /// <summary>
    /// Изменение размера баннера
    /// </summary>
    private void ResizeBanner()
    {
        // Независимо от ориентации, баннер будет с пропорцией 460/72 (примерно 6.4)
        arf.aspectRatio = 6.4f;

        // Точка отсчета - середина нижнего края
        rectTransform.pivot = 0.5f * Vector2.right;

        // Screen orientation is taken from the current pixel size, so a square screen counts as
        // vertical.
        isHorizontal = Screen.width > Screen.height;

        // В горизонтальной ориентации
        if (isHorizontal)
        {
            // Высота будет привязана к высоте родителя
            arf.aspectMode = AspectRatioFitter.AspectMode.HeightControlsWidth;
            // Привязка в нижней части по центру
            rectTransform.anchorMin = 0.5f * Vector2.right;
            // The anchors span zero width at the horizontal centre and 0.15625 of the parent's
            // height, and width follows height; e.g. a 400-unit-tall parent gives a banner 62.5
            // tall and 400 wide.
            rectTransform.anchorMax = 0.5f * Vector2.right + 0.15625f * Vector2.up;
            // Отступы равны нулю
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
            // Zeroing the offsets makes the rect match the anchors exactly. The fitter then widens
            // it about the centre pivot.
            rectTransform.anchoredPosition = Vector2.zero;
        }
        // В вертикальной ориентации
        else
        {
            // Ширина будет привязана к ширине родителя
            arf.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
            // Привязка в нижней части от нижнего края до правого
            rectTransform.anchorMin = Vector2.zero;
            // The anchors run the full width along the bottom edge with zero height, and height
            // follows width; e.g. a parent 1080 wide gives a banner 168.75 tall, which grows
            // upward from the bottom pivot.
            rectTransform.anchorMax = Vector2.right;
            // Отступы равны нулю
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
            rectTransform.anchoredPosition = Vector2.zero;
        }
    }
}
