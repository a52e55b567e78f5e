/*
 * Builds a per-team scoreboard by cloning a template text row once per player and filling it with
 * the player's name, kills, deaths and captures. display and ReDisplay walk the Photon player list
 * and pick players by comparing their Team with teamColor and the template's name. DrawDisplay
 * creates a row the first time it sees a player and only refreshes the text after that. OnEnable
 * must run before either list method, because the team filter reads textName.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class GameOverList : MonoBehaviour
{
    public GameObject TeamtextBox;
    /// <summary>
    /// Counts the rows created so far; each new row is placed 15 units lower per earlier row.
    /// </summary>
    public int buttonCounter = 0;
    GameObject newText;
    string textName;
    RectTransform rect;
    /// <summary>
    /// A list whose template is named "RedText" shows players whose Team equals this value, and a
    /// "BlueText" list shows players whose Team differs from it.
    /// </summary>
    public bool teamColor = true;
    /// <summary>
    /// Parallel to rows: entry i of rows is the row for entry i here, since both lists are only
    /// appended together.
    /// </summary>
    public List<PhotonPlayer> currentButtonsInScene = new List<PhotonPlayer>();
    List<GameObject> rows = new List<GameObject>();

    void OnEnable()
    {
        // The filters compare against this name, so a template with any other name shows no
        // players.
        textName = TeamtextBox.name;
    }

    void Update()
    {
    }

    public void display()
    {
        // Rows are only built while connected and in a room; ReDisplay skips this check.
        if (PhotonNetwork.connected && PhotonNetwork.inRoom)
        {
            foreach (PhotonPlayer player in PhotonNetwork.playerList)
            {
                if (player.Team == teamColor && textName == "RedText")
                {
                    DrawDisplay(player, TeamtextBox, false);
                }
                else if (player.Team != teamColor && textName == "BlueText")
                {
                    DrawDisplay(player, TeamtextBox, false);
                }
            }
        }
    }
    void DrawDisplay(PhotonPlayer player, GameObject textBox, bool replay)
    {
        if (!currentButtonsInScene.Contains(player))
        {
            newText = Instantiate(textBox, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
            rect = textBox.GetComponent<RectTransform>();
            Vector3 newRectPosition = rect.position;
            // x and z come from the template; y steps down, e.g. the third row (buttonCounter 2)
            // sits 30 units below the template.
            newRectPosition.y = textBox.transform.position.y + -buttonCounter * 15;
            newText.transform.SetParent(this.gameObject.transform);
            newText.transform.localScale = textBox.transform.localScale;
            buttonCounter++;
            newText.transform.position = newRectPosition;
            currentButtonsInScene.Add(player);
            rows.Add(newText);
            newText.GetComponent<Text>().text = player.name;
            // The template needs at least seven children: 0 to 2 hold kills, deaths and captures,
            // 4 to 6 are blanked, and child 3 is left as cloned.
            newText.transform.GetChild(0).GetComponent<Text>().text = player.Kills.ToString();
            newText.transform.GetChild(1).GetComponent<Text>().text = player.Deaths.ToString();
            newText.transform.GetChild(2).GetComponent<Text>().text = player.Captures.ToString();
            newText.transform.GetChild(4).GetComponent<Text>().text = " ";
            newText.transform.GetChild(5).GetComponent<Text>().text = " ";
            newText.transform.GetChild(6).GetComponent<Text>().text = " ";
        }
        else
        {
            // The player's own row, made when it was added to currentButtonsInScene.
            newText = rows[currentButtonsInScene.IndexOf(player)];
            // A refresh only rewrites the name and the three counts, so position and the blanked
            // fields stay as first set.
            newText.GetComponent<Text>().text = player.name;
            newText.transform.GetChild(0).GetComponent<Text>().text = player.Kills.ToString();
            newText.transform.GetChild(1).GetComponent<Text>().text = player.Deaths.ToString();
            newText.transform.GetChild(2).GetComponent<Text>().text = player.Captures.ToString();
        }
    }
    public void ReDisplay()
    {
        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            if (player.Team == teamColor && textName == "RedText")
            {
                DrawDisplay(player, TeamtextBox, true);
            }
            else if (player.Team != teamColor && textName == "BlueText")
            {
                DrawDisplay(player, TeamtextBox, true);
            }
        }
    }
}
