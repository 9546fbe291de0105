using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class lvSliderSC : MonoBehaviour
{
    Image image;

    void Start()
    {
        image = this.GetComponent<Image>();


    }

    /// <summary>
    /// Eases the fill toward amount/maxAmount, e.g. 10/20 gives 0.5; each frame closes a share of the
    /// gap four times the frame time.
    /// </summary>
    public IEnumerator ChangeAmount(float amount, float maxAmount)
    {

        float newFill = amount / maxAmount;
        float follow = image.fillAmount;

        // The threshold must stay above zero: the lerp approaches the target but never reaches it,
        // so a zero gap would loop forever.
        while (Mathf.Abs(follow - newFill) > 0.01f)//조건식 바꾸지말것. 0은 버그남.
        {
            image.fillAmount = Mathf.Lerp(follow, newFill, Time.deltaTime * 4);
            follow = image.fillAmount;
            yield return null;
        }
    }

}
