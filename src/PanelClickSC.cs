/*
 * Turns screen taps on the play background into animation control. During states "3-1" and "3-2",
 * each tap fires "tr3-1" and counts toward a limit of 20 that raises playback speed and fills the
 * bar; the 21st tap jumps to step 4. In other states a tap advances to the next step. Taps over
 * UI, by mouse or by any touch starting that frame, are ignored, and button images show the
 * current step in white and the others in gray.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelClickSC : MonoBehaviour
{

    GameObject loveSlider;
    GameObject control;
    /// <summary>
    /// Taps since the last reset; NextClipButton and GameContorl also zero it through
    /// clickCountInit.
    /// </summary>
    int clickCount = 0;
    const float clickMax = 20;
    /// <summary>
    /// Time since the last counted tap in the "3-1" and "3-2" states.
    /// </summary>
    float t;
    float waitTime = 2;
    Animator animator;


    public GameObject bar;
    public Image[] buttonimages;
    // Start is called before the first frame update
    void Start()
    {
        foreach (Image image in buttonimages)
        {
            image.color = Color.gray; 
        }
        loveSlider = GameObject.Find("LoveSlider");

        control = GameObject.Find("Control");
        clickCountInit();
    }

    // Update is called once per frame
    void Update()
    {
        // The character may not exist yet; the Find then throws a NullReferenceException, which is
        // caught, and the lookup repeats next frame.
        if (animator == null)
        {
            try
            {
                animator = GameObject.Find("Character").GetComponentInChildren<Animator>();
            }
            catch (System.NullReferenceException)
            {

            }
        }
        else
        {
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName("3-1") || stateInfo.IsName("3-2"))
            {
                for (int i = 0; i < buttonimages.Length; ++i)
                {
                    if(i!=2)
                    {
                        buttonimages[i].color = Color.gray;
                    }
                }
                // Button 2 stands for step 3 and is lit for both "3-1" and "3-2".
                buttonimages[2].color = Color.white;
                foreach (Image image in bar.GetComponentsInChildren<Image>())
                {
                    image.color = Color.white;
                }
                if (Input.GetMouseButtonDown(0))//화면 클릭
                {
                    bool flag = true;
                    // A mouse over UI, or any touch that began over UI, cancels the tap, so button
                    // presses are not also counted.
                    if(EventSystem.current.IsPointerOverGameObject())
                    {
                        flag = false;
                    }
                    for (int i = 0; i < Input.touchCount; i++)//멀티터치 지원
                    {
                        Touch tempTouch = Input.GetTouch(i);

                        if (tempTouch.phase == TouchPhase.Began)
                        {
                            //UI 에서 이벤트가 발생했는지 체크
                            if (EventSystem.current.IsPointerOverGameObject(tempTouch.fingerId))
                            {
                                flag = false;
                            }

                        }
                    }
                    if (flag)
                    {
                        t = 0;
                        animator.SetTrigger("tr3-1");
                        clickPanel();
                        // Fills the bar toward clickCount/20, e.g. 5 taps give 0.25.
                        StartCoroutine(bar.GetComponentInChildren<lvSliderSC>().ChangeAmount(clickCount, clickMax));
                    }

                }
                t += Time.deltaTime;
            }
            else
            {
                for (int i = 0; i < buttonimages.Length;++i)
                {
                    // Button i matches state i+1, e.g. state "4" lights button 3.
                    if (stateInfo.IsName("" + (i + 1)))
                    {
                        buttonimages[i].color = Color.white;
                    }
                    else
                    {
                        buttonimages[i].color = Color.gray;
                    }
                       
                }
                foreach (Image image in bar.GetComponentsInChildren<Image>())
                {
                    // The bar is hidden by making its images transparent.
                    image.color = Color.clear;
                }
                if (Input.GetMouseButtonDown(0))//화면 클릭
                {
                    bool flag = true;
                    if (EventSystem.current.IsPointerOverGameObject())
                    {
                        flag = false;
                    }
                    for (int i = 0; i < Input.touchCount; i++)//멀티터치 지원
                    {
                        Touch tempTouch = Input.GetTouch(i);
                        if (tempTouch.phase == TouchPhase.Began)
                        {
                            //UI 에서 이벤트가 발생했는지 체크
                            if (EventSystem.current.IsPointerOverGameObject(tempTouch.fingerId))
                            {
                                flag = false;
                            }

                        }
                    }

                    if (flag)
                    {
                        NextClip();
                    }

                }
            }
        }
    }


    void clickPanel()
    {
        clickCount++;//누적
        // clickMax is 20, so the 21st tap resets all triggers, sends the animator to step 4 and
        // zeros the count.
        if (clickCount > clickMax)//초과하면 특수터치버튼
        {

            Debug.Log("단계상승");
            for (int i = 0; i < 5; ++i)//tr로 시작하는 애니 모두 리셋
            {
                animator.ResetTrigger("tr" + i);
            }
            animator.ResetTrigger("tr3-1");


            for (int i = 1; i < 6; ++i)//st로 시작하는 애니 모두 리셋
            {
                if (i == 3)
                {
                    continue;
                }
                animator.ResetTrigger("st" + i);
            }
            animator.ResetTrigger("st3-1");
            control.GetComponent<NextClipButton>().SelectClipButtonClick("4");
            clickCountInit();


        }
        // Speed follows the count, e.g. 10 taps on clipA with the default 0.025 give 1 + 10 ×
        // 0.025 = 1.25; after a reset it is 1.
        control.GetComponent<NextClipButton>().AniClipSpeedUp(clickCount);
    }

    void InitSlide()
    {
        StartCoroutine(bar.GetComponentInChildren<lvSliderSC>().ChangeAmount(clickCount, clickMax));
    }
    void NextClip()
    {
        // The count restarts for each new step, so speed drops back to 1.
        control.GetComponent<NextClipButton>().NextClipButtonClick();
        clickCountInit();
        control.GetComponent<NextClipButton>().AniClipSpeedUp(clickCount);
    }

    /// <summary>
    /// Besides zeroing the count and speed, this animates the bar back to empty.
    /// </summary>
    public void CountReset()
    {
        clickCountInit();
        control.GetComponent<NextClipButton>().AniClipSpeedUp(clickCount);
        InitSlide();
    }

    public void clickCountInit()//clickCount초기화
    {
        clickCount = 0;
    }


}
