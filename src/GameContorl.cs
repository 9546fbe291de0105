/*
 * Mutes every audio source on the "Sounds" object at startup, builds the character-select list
 * from thumbnail sprites, and spawns a character under "Control" when a list button is clicked.
 * Each list button carries its sprite index, which is looked up as a prefab name in
 * Resources/Characters, so thumbnail order must line up with prefabs named "0", "1" and so on.
 * Spawning only happens while "Control" is empty. Afterwards the select canvas is hidden and the
 * play canvases are shown through PanelChange.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//게임 전체 제어. 씬이 시작하자마자 처리할것.
public class GameContorl : MonoBehaviour
{
    GameObject control;
    void Awake()
    {
        AudioSource[] audios = GameObject.Find("Sounds").GetComponents<AudioSource>();
        foreach (AudioSource a in audios)
        {
            a.mute = true;
        }
    }

    void OnEnable()
    {
        Scene scene = SceneManager.GetActiveScene();//스크립트를 참조하고있는부분(현재 활성화된 씬)의 scene정보를 찾는다.
        GameObject CharacterSelectSV = GameObject.Find("CharacterSelectSV");
        string path = "myUI/buttons";
        Sprite[] sprites = Resources.LoadAll<Sprite>("Characters/thumbImage");
        GameObject[] objs = Resources.LoadAll<GameObject>(path);
        control = GameObject.Find("Control");
        try
        {
            // Any missing object on the way to Content throws a NullReferenceException, caught
            // below, which skips the whole rebuild without a message.
            CharacterSelectSV = CharacterSelectSV.transform.Find("Viewport").Find("Content").gameObject;
            for (int i = 0; i < CharacterSelectSV.transform.childCount; ++i)
            {
                // Destroy takes effect at the end of the frame, so childCount stays fixed while
                // this loop runs and every old button is removed.
                GameObject.Destroy(CharacterSelectSV.transform.GetChild(i).gameObject);//부모의 자식들을 전부 제거한다.
            }
            if (objs != null)//objs(프리팹)이 있으면.
            {
                // One button per thumbnail sprite; if several prefabs are named
                // "CharacterAddButton", each sprite gets that many buttons.
                for (int j = 0; j < sprites.Length; ++j)
                {
                    for (int n = 0; n < objs.Length; ++n)//UI Button 프리팹 배열의 길이만큼
                    {
                        if (objs[n].name == "CharacterAddButton")
                        {
                            GameObject obj = Instantiate(objs[n]);
                            obj.transform.name = "CharacterAddButton" + j;//Instantiate을 이용해 만든게 오브젝트이름이 "UI Button(clone)"이여서 (clone) 말고 UI Button 만 오브젝트이름으로 바꿔주는작업
                            obj.transform.SetParent(CharacterSelectSV.transform);//오브젝트안에서 오브젝트를 만들어줌.
                            obj.GetComponent<RectTransform>().localScale = Vector3.one;//생성한 UI 버튼을 캔버스에 맞게 크기를 비율에 맞게 만들어줌
                            // The lambda captures a variable, so copying j gives each button its
                            // own index; capturing j directly would hand every button the loop's
                            // final value.
                            int index = j;
                            //UI버튼 클릭시 캐릭터 추가하는 이벤트
                            obj.transform.GetComponent<Button>().onClick.AddListener(delegate { this.gameObject.GetComponent<GameContorl>().CharacterAddButtonClick(index); });
                            obj.GetComponent<Image>().sprite = sprites[j];
                        }
                    }
                }
            }
            else
            {
                Debug.Log("널오류");
            }

        }
        catch (System.NullReferenceException)
        {

        }
        
    }
    public void CharacterAddButtonClick(int cn)//UI버튼 클릭시 캐릭터 추가하는 
    {
        GameObject control = GameObject.Find("Control");
        GameObject[] objs = Resources.LoadAll<GameObject>("Characters");
        if (objs != null)
        {
            // Only one character may exist; a click while one is shown just logs.
            if (control.transform.childCount < 1)
            {
                bool flag = false;
                for (int n = 0; n < objs.Length; ++n)//캐릭터 배열의 길이만큼
                {
                        // Prefab names are the index as text, e.g. cn 2 matches the prefab "2".
                        if (objs[n].name == cn.ToString())
                        {
                            GameObject obj = Instantiate(objs[n]);
                            // Renamed so that GameObject.Find("Character") in the other scripts
                            // locates it.
                            obj.transform.name = "Character";
                            obj.transform.SetParent(control.transform);
                            control.GetComponentInChildren<NextClipButton>().AniClipSpeedUp();
                            obj.transform.GetChild(0).gameObject.AddComponent<soundScript>();
                            flag = true;
                        }
                }
                if(!flag)
                {
                    Debug.Log("프리팹없음");

                    return;
                }
                // Leaves canvases 1 and 2 shown and canvas 0 hidden.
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


    public void ClickExitButton()//종료버튼
    {
        Debug.Log("종료");
        Resources.UnloadUnusedAssets();
        Application.Quit();//어플종료
    }

    public void ClickSelectSecenesButton(int sceneNum)//씬 변경
    {
        SceneManager.LoadScene(sceneNum);
    }

}
