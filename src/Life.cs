using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows Jumping99.Life as hearts and caps Life at numOfHearts every frame.
/// </summary>
public class Life : MonoBehaviour
{
    public int numOfHearts;
    public Image[] hearts;
    public Sprite fullHeart;
    public Sprite emptyHeart;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        if(Jumping99.Life > numOfHearts) //목숨이 숫자만큼으로 계속 차있음
        { Jumping99.Life = numOfHearts; }

        // Hearts below Life are full; hearts at or beyond numOfHearts are hidden.
        for (int i = 0; i < hearts.Length; i++) // i는 숫자 제한
        {
            if (i < Jumping99.Life)
            {
                hearts[i].sprite = fullHeart; // 목숨만큼 하트의 색이 있고

            }

            else
            {
                hearts[i].sprite = emptyHeart;  // 목숨 이후의 색은 없음
            }
                // 목숨 UI 생성 제한 숫자만큼만 UI생성
            if (i < numOfHearts)
            {
                hearts[i].enabled = true;
                
            }
            else
            {
                hearts[i].enabled = false;
            }
        }
        return;

    }
}
