/*
 * Fades a tk2d text from alpha 1 to 0 at fadeSpeed per second while drifting up one unit per
 * second; with fadeSpeed 2 it lasts 0.5 s.
 */
using UnityEngine;

public class KillText : MonoBehaviour
{
    public float fadeSpeed;
    tk2dTextMesh text;
    Color originalColor;
    float alpha;

    void Start()
    {
        text = GetComponent<tk2dTextMesh>();
        originalColor = text.color;
        alpha = originalColor.a;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (alpha <= 0)
            return;

        alpha -= Time.deltaTime * fadeSpeed;

        text.color = new Color(originalColor.r, originalColor.g, originalColor.b, alpha);

        this.transform.position += (Vector3.up * Time.deltaTime);
    }

    public void Reset(string scoreStr)
    {
        // Start deactivates the object, so the SetActive(true) after it is needed to show the
        // text.
        Start();
        gameObject.SetActive(true);
        text.text = "+" + scoreStr;

        alpha = 1;
    }

    public bool DoneShowing
    {
        get
        {
            return (alpha <= 0);
        }
    }
}
