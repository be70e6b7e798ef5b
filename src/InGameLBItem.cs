using UnityEngine;
using UnityEngine.UI;

public class InGameLBItem : MonoBehaviour
{
    public Text rankText;
    public Text nameText;
    public Text scoreText;
    public Image itemBg;
    public Sprite defaultBg, playerBg;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The background is set on every call, so a reused row loses the player highlight.
    /// </summary>
    public void UpdateTexts(string rank, string name, string score, bool isPlayer)
    {
        rankText.text = rank;
        nameText.text = name;
        scoreText.text = score;

        if (isPlayer)
        {
            itemBg.sprite = playerBg;
        } 
        else
        {
            itemBg.sprite = defaultBg;
        }
    }
}
