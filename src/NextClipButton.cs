/*
 * Drives the character's animation steps and a black fade used when changing look. Advancing reads
 * the current Animator state name "1" to "5" into condition as 0 to 4 and fires trigger
 * "tr"+condition; from the last step it starts the fade instead. The fade is a chain: dimd raises
 * alpha, DimdOn fires the pending trigger or controller swap at full black and restarts dimd,
 * which now lowers alpha, and DimdOff hides the image and clears isDimd. Playback speed is 1 plus
 * the panel's click count times the current look's per-click speed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NextClipButton : MonoBehaviour
{

    Animator ani;
    /// <summary>
    /// Index of the current step, 0 to 4, where 2 stands for step 3 and its "3-1" variant.
    /// </summary>
    int condition;
    Clips currentClip;//왼쪽 상단 a,b,c,d 중 하나의 버튼을 눌렀을시, 바뀐 SetClip에 따라서 이 currentClipd의 값이 바뀐다.

    public GameObject dimdimage;//외모를 변경할때 잠시 띄우는 검은 화면
    /// <summary>
    /// True from the start of a fade until DimdOff, so overlapping fades and look changes are
    /// refused meanwhile.
    /// </summary>
    bool isDimd = false;
    /// <summary>
    /// Fade direction, chosen from the image's alpha when dimd starts.
    /// </summary>
    bool upDimd = false;

    /// <summary>
    /// Set together with changeNum when a look change is pending, so DimdOn swaps the controller at
    /// full black.
    /// </summary>
    bool isControllerChange = false;
    int changeNum;

    public int maxAnimation = 5;


    /// <summary>
    /// Speed added per panel click for each look, e.g. 10 clicks at 0.025 give speed 1.25.
    /// </summary>
    public float Aspeed = 0.025f;
    public float Bspeed = 0.025f;
    public float Cspeed = 0.025f;


    // Start is called before the first frame update
    void Start()
    {
        currentClip = Clips.clipA;//초기 클립을 지정시켜준다.
    }
    public void SetClip(Clips clip)//버튼 클릭하면 애니매이션 클립의 상태에 따라서 속도 변경
    {
        currentClip = clip;

    }

    public bool getIsDimd()
    {
        return isDimd;
    }



    public void NextClipButtonClick()// UI"다음" 버튼 클릭했을때.
    {
        if (ani == null)
        {
            ani = GameObject.Find("Character").GetComponentInChildren<Animator>();//"Character"찾아 Animator클래스를 찾는다 이게 control에서 control의 기능을 한다.
        }

        aniResetTrigger();

        // A state "3" never counts as a match; reaching i = 3 sets condition to 2, so any state
        // other than "1", "2", "4" or "5" (such as "3-1") ends with condition 2.
        for (int i = 1; i < 6; ++i)//3-1빼고 1~5까지
        {
            if(i ==3)//3-1보류
            {
                condition =2;
                continue;
            }
            if (ani.GetCurrentAnimatorStateInfo(0).IsName(i + ""))//현재 애니메이션
            {
                condition = (i - 1);//0~4
                break;
            }
        }
        // From step 5 the next step goes through the fade, and DimdOn fires "tr4" once the screen
        // is black.
        if (condition == 4)
        {
            if (isDimd == false)
            {
                isControllerChange = false;
                //dim처리
                dimdimage.SetActive(true);
                // Alpha starts at 0 so that dimd picks the upward direction.
                dimdimage.GetComponent<RawImage>().color = Color.black;
                Color newColor = dimdimage.GetComponent<RawImage>().color;
                newColor.a = 0f;
                dimdimage.GetComponent<RawImage>().color = newColor;
                isDimd = true;
                StartCoroutine(dimd());
            }


        }
        else
        {
            // E.g. from state "2" condition is 1 and trigger "tr1" fires.
            ani.SetTrigger(Animator.StringToHash("tr" + condition));
        }
        GameObject.Find("PlaySceneBgPanel").GetComponent<PanelClickSC>().clickCountInit();
        AniClipSpeedUp();
    }

    public void animationControllerChnageButtonClick(int num)//🌞 미니 버튼 클릭했을때 
    {
        if (ani == null)
        {
            ani = GameObject.Find("Character").GetComponentInChildren<Animator>();//"Character"찾아 Animator클래스를 찾는다 이게 control에서 control의 기능을 한다.
        }
        if (isDimd == false)
        {
            Debug.Log("시작");
            isDimd = true;
            aniResetTrigger();
            isControllerChange = true;
            changeNum = num;
            //dim처리
            dimdimage.SetActive(true);
            dimdimage.GetComponent<RawImage>().color = Color.black;
            Color newColor = dimdimage.GetComponent<RawImage>().color;
            newColor.a = 0f;
            dimdimage.GetComponent<RawImage>().color = newColor;
            StartCoroutine(dimd());
        }
        GameObject.Find("PlaySceneBgPanel").GetComponent<PanelClickSC>().clickCountInit();
        AniClipSpeedUp();
    }


    // Update is called once per frame
    void Update()
    {

    }

    void DimdOn()
    {
        if (condition == 4)
        {
            ani.SetTrigger(Animator.StringToHash("tr" + condition));
        }
        if (isControllerChange)
        {
            // The index passed to animationControllerChnageButtonClick picks the controller, so it
            // must be within the animatorControllers array.
            RuntimeAnimatorController[] runtimeAnimatorControllers = GameObject.Find("Animators").GetComponent<AnimationControllerChange>().animatorControllers;
            GameObject.Find("Character").GetComponentInChildren<Animator>().runtimeAnimatorController = runtimeAnimatorControllers[changeNum];
        }

        // Alpha is now high, so the restarted dimd fades back down.
        StartCoroutine(dimd());
    }

    IEnumerator dimd()
    {
        RawImage dimdImage = dimdimage.GetComponent<RawImage>();
        Color dimdImageColor = dimdImage.color;
        if (dimdImageColor.a >= 0.9f)
        {
            upDimd = false;
        }
        else if (dimdImageColor.a <= 0.1f)
        {
            upDimd = true;
        }

        if (upDimd)
        {
            // Alpha rises in 0.1 steps, 0.04 s apart; once it reaches 0.9, DimdOn runs after 0.05
            // s and this coroutine ends.
            for (float alpha = 0; alpha < 1; alpha += 0.1f)
            {
                dimdImageColor.a = alpha;
                dimdImage.color = dimdImageColor;
                if (alpha >= 0.9f)
                {
                    // Invoke finds the method by name, so renaming DimdOn or DimdOff breaks the
                    // fade chain.
                    Invoke("DimdOn", 0.05f);
                    yield break;
                }

                yield return new WaitForSeconds(0.04f);
            }

        }
        else
        {
            // Mirror of the rise: once alpha falls to 0.1, DimdOff runs after 0.05 s.
            for (float alpha = 1; alpha > 0; alpha -= 0.1f)
            {
                dimdImageColor.a = alpha;
                dimdImage.color = dimdImageColor;
                if (alpha <= 0.1f)
                {
                    Invoke("DimdOff", 0.05f);
                    yield break;
                }
                yield return new WaitForSeconds(0.04f);
            }
        }
    }

    void DimdOff()
    {

        dimdimage.SetActive(false);
        isDimd = false;
        Debug.Log("완료");
    }

    public void SelectClipButtonClick(string num)
    {
        if (ani == null)
        {
            ani = GameObject.Find("Character").GetComponentInChildren<Animator>();//"Character"찾아 Animator클래스를 찾는다 이게 control에서 control의 기능을 한다.
        }

        aniResetTrigger();
        ani.SetTrigger(Animator.StringToHash("st" + num));

        // num must be "3-1" or an integer string, or else int.Parse throws; e.g. "4" gives
        // condition 3.
        if (num.Equals("3-1"))
        {
            condition = 2;
        }
        else
        {
            condition = int.Parse(num) - 1;
        }

        GameObject.Find("PlaySceneBgPanel").GetComponent<PanelClickSC>().clickCountInit();
        AniClipSpeedUp();
    }



    const float commonSpeed = 1;

    public void AniClipSpeedUp(int clickCount = 0)
    {
        if (ani == null)
        {
            ani = GameObject.Find("Character").GetComponentInChildren<Animator>();//"Character"찾아 Animator클래스를 찾는다 이게 control에서 control의 기능을 한다.
        }

        switch (currentClip)
        {
            case Clips.clipA:
                ani.speed = commonSpeed + (clickCount * Aspeed);
                break;
            case Clips.clipB:
                ani.speed = commonSpeed + (clickCount * Bspeed);
                break;
            case Clips.clipC:
                ani.speed = commonSpeed + (clickCount * Cspeed);
                break;
        }
    }

    void aniResetTrigger()
    {
        
        // Clears tr0 to tr4, tr3-1 and st1, st2, st4 and st5, so a trigger set earlier cannot fire
        // after the next one.
        for (int i = 0; i < 5; ++i)//tr로 시작하는 애니 모두 리셋
        {
            ani.ResetTrigger("tr" + i);
        }
        ani.ResetTrigger("tr3-1");

        for (int i = 1; i < 6; ++i)//st로 시작하는 애니 모두 리셋
        {
            if(i==3)
            {
                continue ;
            }
            ani.ResetTrigger("st" + i);
        }
    }



}
