using UnityEngine;

public class perfCounter : MonoBehaviour
{
    public GameObject fpsTextObject;
    private tk2dTextMesh fpsTextMesh;
    private int m_frameCounter;
    private float m_timeCounter;
    private float m_lastFramerate;
    public float m_refreshTime = 0.5f;

    // Use this for initialization
    void Start()
    {
        fpsTextMesh = fpsTextObject.GetComponent<tk2dTextMesh>();
    }

    // Update is called once per frame
    void Update()
    {
        // Frames are counted until the refresh time passes. The rate is then frames divided by
        // elapsed time, e.g. 30 frames in 0.5 s shows 60.0.
        if (m_timeCounter < m_refreshTime)
        {
            m_timeCounter += Time.deltaTime;
            m_frameCounter++;
        }
        else
        {
            //This code will break if you set your m_refreshTime to 0, which makes no sense.
            m_lastFramerate = m_frameCounter/m_timeCounter;
            m_frameCounter = 0;
            m_timeCounter = 0.0f;
            // The overlay shows the frame rate, the quality level, and system and graphics memory.
            fpsTextMesh.text = m_lastFramerate.ToString("F1") + " : L" + QualitySettings.GetQualityLevel() + " : SM" +
                                SystemInfo.systemMemorySize + " : GM" + SystemInfo.graphicsMemorySize;
        }
    }
}
