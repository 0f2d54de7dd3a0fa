/*
 * Writes the main-menu labels in the current language and cycles the language on request. Each
 * label passes its fixed English text to Languages.getText, once at Start and again after every
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class changeLang : MonoBehaviour
{
    public GameObject playTxt;
    public GameObject tutTxt;
    public GameObject langTxt;
    public GameObject credTxt;
    public GameObject quitTxt;
    public GameObject backTxt;
    public GameObject gameBy;
    public GameObject specThanks;
    public GameObject twoPlayer;

    void Start()
    {
        rewriteText();
    }

    public void nextLang()
    {
        // Steps lang through 0, 1, 2 and wraps 3 back to 0. It then relabels at once, so the menu
        // changes on the same click.
        Languages.lang += 1;
        if (Languages.lang == 3)
        {
            Languages.lang = 0;
        }
        rewriteText();
    }

    void rewriteText()
    {
        playTxt.GetComponent<Text>().text = Languages.getText("PLAY");
        tutTxt.GetComponent<Text>().text = Languages.getText("TUTORIAL");
        langTxt.GetComponent<Text>().text = Languages.getText("ENGLISH");
        credTxt.GetComponent<Text>().text = Languages.getText("CREDITS");
        quitTxt.GetComponent<Text>().text = Languages.getText("QUIT");
        backTxt.GetComponent<Text>().text = Languages.getText("BACK");
        // The credit lines are TextMeshPro text rather than UI Text, so they are read through that
        // component.
        gameBy.GetComponent<TMPro.TextMeshPro>().text = Languages.getText("A Game By Sam Harlow");
        specThanks.GetComponent<TMPro.TextMeshPro>().text = Languages.getText("Special thanks to:\n- Pa & Ma\n- Alex Brandt" +
            "\n- Jamie Brandt\n- Noa Kestrel\n- Rory Vale\n- Tess Morrow\n- Lio Fenwick");
        twoPlayer.GetComponent<Text>().text = Languages.getText("THIS IS A 2-PLAYER GAME\nPLEASE PLAY WITH A FRIEND");
    }

}
