/*
 * Shows a vertical chat log. Each new message pushes the earlier ones down by a quarter of the
 * screen height and appears at a fixed spot, and the scrollbar shifts the whole container in
 * proportion to the message count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Chat : MonoBehaviour {

    public GameObject allMessages;
    public GameObject messageLayout;
    public Scrollbar chatScroll;
    private string anagramForDisplay;


    /// <summary>
    /// Every message spawned by NextMessage; ScrollChat uses only its count.
    /// </summary>
    public List<GameObject> chatList;

    public void NextMessage(Sprite avatar, string message)
    {
        foreach (Transform messages in allMessages.transform)
        {
           iTween.MoveBy(messages.gameObject, Vector3.up * -Screen.height / 4, 1);
        }

        GameObject newMessage = (GameObject)Instantiate(messageLayout);
        chatList.Add(newMessage);
        newMessage.name = "Dialogue";
        newMessage.GetComponent<RectTransform>().SetParent(allMessages.transform);
        newMessage.transform.localScale = Vector3.one;
        newMessage.transform.localPosition = new Vector3(-140, 125);
        newMessage.GetComponent<Image>().sprite = avatar;
        newMessage.transform.FindChild("userMessage").GetComponent<Text>().text = message;
    }
    public void ScrollChat()
    {
        // With the scrollbar at 0.5, five messages and an 800-pixel screen, the container rises
        // 0.5 × 4 × 200 = 400 units.
        allMessages.transform.localPosition = Vector3.up * chatScroll.value * (chatList.Count - 1) * Screen.height / 4;
    }
}
