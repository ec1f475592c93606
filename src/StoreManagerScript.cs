/*
 * Each frame, runs every child store's myUpdate and shows the sum of their money on screen.
 */
using UnityEngine;
using TMPro;

public class StoreManagerScript : MonoBehaviour
{
    public int money;
    public TextMeshProUGUI moneyText;
    // Update is called once per frame
    void Update()
    {
        // The total is rebuilt from zero each frame, so it counts only the stores that are
        // children now. Removing a store removes its earnings from the total.
        money = 0;
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            gameObject.transform.GetChild(i).GetComponent<StoreScript>().myUpdate();
            money += gameObject.transform.GetChild(i).GetComponent<StoreScript>().money;
        }

        moneyText.SetText("Money: " + money.ToString() + "$");
    }
}
