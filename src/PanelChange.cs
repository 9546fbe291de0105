/*
 * Keeps the three canvases in a static array shared by all callers and switches which ones are
 * visible. On start, the first instance finds the canvases by name and shows only the
 * character-select one. It then spawns the character prefab named "0" under "Control" and, if that
 * succeeds, switches to the play canvases just as a list click would.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PanelChange : MonoBehaviour
{
    public static PanelChange instance;

    public static GameObject[] panels = new GameObject[3];

    void Awake()
    {
        // A second PanelChange destroys its own object, keeping the first one as instance.
        if (instance != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        instance = this;
    }

    private void Start()
    {
        // panels is static, so while its first entry still refers to a live canvas, a later
        // instance removes itself instead of searching again.
        if (panels[0] != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        panels[0] = GameObject.Find("CharacterSelectCanvas");
        panels[1] = GameObject.Find("PlaySceneBgCanvas");
        panels[2] = GameObject.Find("PlayScenesButtonsCanvas");



        try
        {
            // A missing canvas throws at its entry; the catch stops the loop there, leaving later
            // canvases as they were and the select canvas possibly hidden.
            for (int i = 0; i < panels.Length; ++i)
            {
                panels[i].SetActive(false);
            }
            panels[0].SetActive(true);
        }
        catch (System.NullReferenceException)
        {

        }


        GameObject control = GameObject.Find("Control");
        GameObject[] objs = Resources.LoadAll<GameObject>("Characters");
        if (objs != null)
        {
            if (control.transform.childCount < 1)
            {
                bool flag = false;
                for (int n = 0; n < objs.Length; ++n)//캐릭터 배열의 길이만큼
                {
                    // Same spawn as a click on the first list button.
                    if (objs[n].name == "0")//이름이 0인놈만
                    {
                        GameObject obj = Instantiate(objs[n]);
                        obj.transform.name = "Character";
                        obj.transform.SetParent(control.transform);
                        control.GetComponentInChildren<NextClipButton>().AniClipSpeedUp();
                        obj.transform.GetChild(0).gameObject.AddComponent<soundScript>();
                        flag = true;
                    }
                }
                if (!flag)
                {
                    Debug.Log("프리팹없음");
                    
                    return;
                }
                PanelChange.onePanel(1);//캐릭터 캔버스 와 버튼들 캔버스를 킨다.
                PanelChange.onSelectPanel(2);
                PanelChange.offSelectPanel(0);
                GameObject.Find("PlaySceneBgPanel").GetComponent<PanelClickSC>().clickCountInit();
            }
            else
            {
                Debug.Log("자식이 이미 있음.");//캐릭터가 이미 화면에 존재.
            }

        }
        else
        {
            Debug.Log("널오류");
        }
    }


    /// <summary>
    /// panelNum must be 0 to 2, since only null entries are caught; e.g. onePanel(1) hides 0 and 2
    /// and shows 1.
    /// </summary>
    public static void onePanel (int panelNum)//선택한 Canvas외 Canvas  닫기.
    {
        try
        {
            for (int i = 0; i < panels.Length; ++i)
            {
                if (i != panelNum)
                {
                    panels[i].SetActive(false);
                }
                else
                {
                    panels[i].SetActive(true);
                }
            }
        }
        catch (System.NullReferenceException)
        {

        }

    }

    public static void onSelectPanel(int panelNum)//선택한 Canvas Open
    {
        try
        {
            panels[panelNum].SetActive(true);
        }
        catch (System.NullReferenceException)
        {

        }
    }

    public static void offSelectPanel(int panelNum)//선택한 Canvas Close
    {
        try
        {
            panels[panelNum].SetActive(false);
        }
        catch (System.NullReferenceException)
        {

        }
    }



}
