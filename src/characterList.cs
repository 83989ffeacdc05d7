using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Contains a list of player prefabs and selects
/// on instance creation the selected player by prefs.</summary>
public class characterList : MonoBehaviour
{


    public GameObject actualElement; //Should be selected to default element for inital startup

    private GameObject tmpElement;

    public GameObject[] players;

    private string __loadedCharName;

    public static characterList instance;

    public static string selectionKey = "lastValidSel";

    public GameObject[] getCharacters()
    {
        return players;
    }

    public void setAsSelection(GameObject character)
    {
        CharacterConfig config = character.GetComponent<CharacterConfig>();
        SecurePlayerPrefs.SetString(selectionKey, config.characterName);
    }

    public void setAsSelection(string characterName)
    {
        SecurePlayerPrefs.SetString(selectionKey, characterName);
    }

    // Use this for initialization
    private void Awake()
    {
        SceneManager.sceneLoaded += OnLoad;
        instance = this;
    }

    private void OnLoad(Scene s, LoadSceneMode l)
    {
        doLoad();
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnLoad;
    }

    /// <summary>Own load control.
    /// This load action reads the prefs
    /// and sets the correct character for us.
    /// Is required by new, because our script
    /// is calling early.
    /// </summary>
    public void doLoad()
    {
        if (SecurePlayerPrefs.HasKey(selectionKey))
        {
            __loadedCharName = SecurePlayerPrefs.GetString(selectionKey);
        }
        else
        {
            // first Game start, create default key

            CharacterConfig config = actualElement.GetComponent<CharacterConfig>();
            __loadedCharName = config.characterName;

            SecurePlayerPrefs.SetString(selectionKey, __loadedCharName);
        }

        tmpElement = getElementByName(__loadedCharName);
        if (tmpElement != null)
        {
            actualElement = tmpElement;
        }
    }

    public string getLoadedName()
    {
        return __loadedCharName;
    }

    private GameObject getElementByName(string name)
    {
        CharacterConfig charConfig;
        int i = 0;

        // get by config
        foreach (GameObject element in players)
        {
            charConfig = element.GetComponent<CharacterConfig>();
            if (string.Equals(charConfig.characterName, __loadedCharName))
            {
                return players[i];
            }
            ++i;
        }

        return null;
    }

    /// <summary>Get the CharacterConfig for the actual loaded Character.</summary>
    public CharacterConfig getActualLoadedCharacerConfig()
    {
        return actualElement.GetComponent<CharacterConfig>();
    }
}
