using UnityEngine;
using InfiniteRunner.Game;

public class NotificationAnim : MonoBehaviour
{
    Vector3 animStart;
    Vector3 animEnd;
    float animSpeed;
    int amount2Add;
    bool areCoins;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The direction is normalized, so the object moves speed units every second and reaches
        // the end when it is removed.
        Vector3 direction = (animEnd - animStart).normalized;
        transform.position += direction*animSpeed*Time.deltaTime;
    }

    public void StartAnim(Vector3 start, Vector3 end, float speed,int amount2Add,bool areCoins = true)
    {
        animStart = start;
        animEnd = end;
        animSpeed = speed;
        transform.position = animStart;
        this.amount2Add = amount2Add;
        this.areCoins = areCoins;
        // The object is removed after distance/speed seconds, e.g. distance 4 at speed 2 removes
        // it after 2 s.
        Destroy(gameObject,Vector3.Distance(start,end)/speed);
    }

    void OnDestroy()
    {
        // Coins are credited whenever the object is destroyed, including when its scene unloads.
        DataManager.instance.AdjustTotalCoins(amount2Add,areCoins);
    }
}
