/*
 * At Start, sets one sprite, one tint and a per-renderer alpha on a list of sprite renderers. Each
 * renderer's starting scale is also multiplied by localSizeSprite.
 */
using UnityEngine;

public class SetColor : MonoBehaviour {

    public Sprite sprite;

    //размер дочерних спритов в процентах
    [Range(0.0f, 1.0f)]
    public float localSizeSprite;

    //Устанавливаемый цвет
    public Color color;

    //и прозрачность
    [Range(0.0f, 1.0f)]
    public float[] alpha;

    //Спрайты
    public SpriteRenderer[] sprits;

    //Размеры дочерних спритов
    private Vector3[] SizeSprits;


    void Start()
    {
        // The original scales are recorded before UpdateColor runs, so scaling always starts from
        // them; e.g. localSizeSprite 0.5 turns (2,2,1) into (1,1,0.5).
        SizeSprits = new Vector3[sprits.Length];
        for (int i = 0; i < sprits.Length; i++) {
            SizeSprits[i] = sprits[i].transform.localScale;
        }
        UpdateColor();
    }

    void Update() {
    }

    void OnValidate()
    {
    }

    //Берём значения из редактора
    void UpdateColor()
    {
        for (int i = 0; i < sprits.Length; i++) {
            sprits[i].sprite = sprite;
            // alpha is read by the same index, so it needs at least as many entries as sprits.
            sprits[i].color = new Color(color.r, color.g, color.b, alpha[i]);
            if (SizeSprits != null)
                sprits[i].transform.localScale = SizeSprits[i] * localSizeSprite ;
        }
    }
}
