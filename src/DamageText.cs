/*
 * Shows a number or text at a position as a TextMesh that grows, fades and then destroys its own
 * GameObject. Awake halves the scale and keeps that half as the base size. SetupLabel places and
 * colours the text, then starts one of two coroutines that share the same grow-then-fade loop;
 * only the numeric one also rises.
 */
using UnityEngine;
using System.Collections;

public class DamageText : MonoBehaviour
{
    private TextMesh mTextMesh;
    public float smoothing = 1.5f;
    private float oriAlpha;
    private Vector3 oriScale;
    
	void Awake () 
    {
        mTextMesh = GetComponent<TextMesh>();
        oriScale = transform.localScale;
        // The halved scale becomes both the starting scale and oriScale, so all later growth is in
        // steps of this smaller size.
        transform.localScale = oriScale = oriScale * 0.5f;
	}
	
	public void SetupLabel(Vector3 pos, int num, Color hitColor)
    {
        transform.position = pos;
        mTextMesh.text = num.ToString();
        mTextMesh.color = hitColor;
        StartCoroutine(AnimateGo());
    }

    public void SetupLabel(Vector3 pos, string txt, Color hitColor)
    {
        transform.position = pos;
        mTextMesh.text = txt;
        mTextMesh.color = hitColor;
        StartCoroutine(AnimateTxtGo());
    }

    private IEnumerator AnimateGo()
    {
        // store orignal alpha;
        float oriAlpha = mTextMesh.color.a;
        Color color = mTextMesh.color;
        // Fading waits until the label is 20% larger than at start. With smoothing 1.5 it grows by
        // 1.5 × oriScale.x per second, so fading begins after about 0.13 s.
        float xScale = transform.localScale.x * 1.2f;
        Vector3 pos = new Vector3();
        Vector3 scale = new Vector3();

        // A colour whose alpha is already 0.2 or less skips the loop, so the label is destroyed
        // without animating. With alpha 1 and smoothing 1.5, the fade takes about 0.53 s.
        while (mTextMesh.color.a > 0.2f)
        {
            if (transform.localScale.x > xScale)
            {
                float alpha = mTextMesh.color.a - oriAlpha * smoothing * Time.deltaTime;
                // RGB comes from the colour stored at start, so only alpha changes.
                mTextMesh.color = new Color(color.r, color.g, color.b, alpha);
            }

            // Rises 4 × smoothing units per second, which is 6 with the default.
            float yPos = transform.position.y + 4f * smoothing * Time.deltaTime;
            pos.Set(transform.position.x, yPos, transform.position.z);
            transform.position = pos;

            float xyScale = transform.localScale.x + smoothing * Time.deltaTime * oriScale.x;
            scale.Set(xyScale, xyScale, oriScale.z);
            transform.localScale = scale;

            yield return null;
        }

        Destroy(gameObject);

    }

    private IEnumerator AnimateTxtGo()
    {
        // store orignal alpha;
        float oriAlpha = mTextMesh.color.a;
        Color color = mTextMesh.color;
        float xScale = transform.localScale.x * 1.2f;
        Vector3 scale = new Vector3();
        while (mTextMesh.color.a > 0.2f)
        {
            if (transform.localScale.x > xScale)
            {
                float alpha = mTextMesh.color.a - oriAlpha * smoothing * Time.deltaTime;
                mTextMesh.color = new Color(color.r, color.g, color.b, alpha);
            }

            float xyScale = transform.localScale.x + smoothing * Time.deltaTime * oriScale.x;
            scale.Set(xyScale, xyScale, oriScale.z);
            transform.localScale = scale;

            yield return null;
        }

        Destroy(gameObject);

    }
}
