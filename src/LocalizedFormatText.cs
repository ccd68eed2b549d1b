/*
 * On enable, fills the sibling Text by formatting arg into the value found for formatId in the
 * scene's TextLocalizationManager, or shows arg alone when no manager or value exists.
 */
using LocalizationWizard;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedFormatText : MonoBehaviour
{
    public string formatId;
    [Space]
    public string arg;
    
    private void OnEnable()
    {
        TextLocalizationManager manager = FindObjectOfType<TextLocalizationManager>();
        string value = manager != null ? manager.GetValue(formatId) : null;
        if (value != null)
        {
            GetComponent<Text>().text = string.Format(value, arg);
        }
        else
        {
            GetComponent<Text>().text = arg;
        }
    }
}
