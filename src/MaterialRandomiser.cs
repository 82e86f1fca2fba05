/*
 * Picks one material at wake-up by weighted random choice, treating probability as relative
 * weights that need not sum to one.
 */
using UnityEngine;
using InfiniteRunner.Game;

public class MaterialRandomiser : MonoBehaviour
{
    
    public Material[] materials;

    public Material[] holidayMaterials;
    
    public float[] probability;
    
    void Awake()
    {
        float probabilityTotal = 0.0f;

        for(int i = 0; i < probability.Length; ++i)
            probabilityTotal += probability[i];

        float rnd = Random.Range(0, probabilityTotal);

        float currentValue = 0.0f;
        for(int i = 0; i < probability.Length; ++i)
        {
            float nextValue = currentValue + probability[i];
        
            // With weights 1 and 3 the total is 4; a roll of 2.5 falls in (1, 4] and picks index
            // 1. A roll of exactly 0 matches no range and leaves the material unchanged.
            if(rnd > currentValue && rnd <= nextValue)
            {
                // During the Xmas theme the holiday array is indexed by the same chosen slot.
                if(GameManager.instance.GetSeasonTheme == Theme.Xmas && holidayMaterials.Length > 0) {
                    GetComponent<Renderer>().material = holidayMaterials[i];
                } else {
                    GetComponent<Renderer>().material = materials[i];
                }
            
                break;
            }

            currentValue = nextValue;
        }
    }
    
    void Update()
    {
        
    }
}
