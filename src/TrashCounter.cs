/*
 * Counts Trash-tagged colliders currently inside this side area and shows the count on that side's
 * label. Bear and Timer read trashCnt.
 */
using TMPro;
using UnityEngine;

public class TrashCounter : MonoBehaviour
{
    public int trashCnt;
    public TMP_Text trashCntTxt;
    void Start()
    {
        if(gameObject.tag == "BlueSide")
        {
            trashCntTxt = GameObject.Find("BlueCounter").GetComponent<TMP_Text>();
        }
        if(gameObject.tag == "RedSide")
        {
            trashCntTxt = GameObject.Find("RedCounter").GetComponent<TMP_Text>();
        }
        trashCnt = 0;

    }

    void Update()
    {
        trashCntTxt.text = "Trash: " + trashCnt.ToString();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Trash")
        {
            trashCnt++;
        }
    }

    /// <summary>
    /// Each exit undoes one enter, so trashCnt matches the number inside; two in and one out leaves
    /// 1.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Trash")
        {
            trashCnt--;
        }
    }

}
