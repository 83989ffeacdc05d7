using UnityEngine;
using UnityEngine.UI;

/// <summary>If you handle with different texts, but you need view only
/// one target, you can link all source texts with this component.
/// All following texts can be updated if the text contet changed.
/// 
/// So we have one UI update (per text) instead of multible (Text Object per Update)
/// </summary>
public class copyText : MonoBehaviour
{
    public Text sourceText;

    private Text targetText;

    private void Start()
    {
        targetText = gameObject.GetComponent<Text>();
    }

    private void Update()
    {
        if (sourceText != null
            && targetText != null)
        {
            targetText.text = sourceText.text;
        }
    }
}
