/*
 * On Start, instantiates the characterList's actualElement as a child of this object and places
 * it. Without headBaseTransform it uses the CharacterConfig pose for either the main menu or the
 * game; otherwise it copies the head base's position, rotation and scale.
 */
using UnityEngine;

public class spawnActualPlayer : MonoBehaviour
    
{
    public characterList cl;    
    public bool isMainMenue;

    public Transform headBaseTransform;

    GameObject __spawnedElement;

    void Start()
    {
        
        __spawnedElement = Instantiate(cl.actualElement);
        // Parenting without keeping world position, then moving to this object's position, starts
        // the child at the parent's origin.
        __spawnedElement.transform.SetParent(gameObject.transform,false);
        __spawnedElement.transform.position = gameObject.transform.position;
        CharacterConfig cc=__spawnedElement.GetComponent<CharacterConfig>();
        if (headBaseTransform == null)
        {
            if (cc != null)
            {
                if (isMainMenue == false)
                {
                    // The config rotation is applied in world space, while the config position is
                    // local to this object.
                    __spawnedElement.transform.rotation = Quaternion.Euler(cc.ingameRotation);
                    __spawnedElement.transform.localPosition = cc.ingamePosition;
                }
                else
                {
                    __spawnedElement.transform.rotation = Quaternion.Euler(cc.mainMenuRotation);
                    __spawnedElement.transform.localPosition = cc.mainMenuPosition;
                }
            }
        }
        else
        {
            __spawnedElement.transform.position = headBaseTransform.position;
            __spawnedElement.transform.rotation = headBaseTransform.rotation;
            __spawnedElement.transform.localScale = headBaseTransform.transform.localScale;
        }
    }
}
