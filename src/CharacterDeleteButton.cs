using UnityEngine;
using UnityEngine.SceneManagement;

//캐릭터 삭제 버튼 눌렀을때
public class CharacterDeleteButton : MonoBehaviour
{
    GameObject control;

    /// <summary>
    /// Destroys every child of "Control", i.e. the spawned character, so CharacterAddButtonClick
    /// can add a new one.
    /// </summary>
    public void CharacterRemoveButtonClick()
    {
        
        control = GameObject.Find("Control");//캐릭터가 담긴부모오브젝트 찾기
        for (int n = 0; n < control.transform.childCount; ++n)//자식까지 다 찾아서 헤제.
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed and indexing
            // by n visits every child.
            GameObject.Destroy(control.transform.GetChild(n).gameObject);
        }
    }


}
