using UnityEngine;
using System.Collections.Generic;


public class ConfirmPopup : MonoBehaviour
{
    public static ConfirmPopup Instance { get; set; }
    List<System.Action> ListActions { get; set; }

    public List<ConfirmController> ListContainers;


    /// <summary>
    /// Awake sets Instance, which is why it is usable right after Instantiate.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    // hiển thị thông báo
    public static void Show(string message, params ConfirmAction[] actions)
    {
        // chưa khởi tạo đối tượng ConfirmPopup
        if (Instance == null)
        {
            // khởi tạo đối tượng ConfirmPopup
            GameObject popup_go = Instantiate(Resources.Load("Popups/ConfirmPopup")) as GameObject;
            popup_go.transform.parent = PopupManager.Instance.transform;
            popup_go.transform.localPosition = Vector3.zero;
            popup_go.transform.localScale = Vector3.one;
            popup_go.transform.parent = PopupManager.Instance.transform;
        }

        Instance.Init(message, actions);
    }

    // khởi tạo
    void Init(string message, params ConfirmAction[] actions)
    {
        // hiển thị đối tượng ConfirmPopup
        gameObject.SetActive(true);

        // Two actions select container 0 and three select container 1, so any other count falls
        // outside the two containers.
        int container_index = actions.Length - 2;

        // danh sách tương tác
        ListActions = new List<System.Action>();

        // thiết lập nội dung container tương ứng
        ConfirmController controller = ListContainers[container_index];
        controller.lblMessage.text = message;

        // Only two layouts exist; the one chosen shows and the other hides.
        for (int i = 0; i < ListContainers.Count; i++)
        {
            // hien thi container 2 nut va ngược lại
            ListContainers[i].gameObject.SetActive(i == container_index);
        }

        // duyệt các hành động
        for (int i = 0; i < actions.Length; i++)
        {
            // Index 0 is the close action, and indices 1 and 2 map to OnAction1Click and
            // OnAction2Click.
            ListActions.Add(actions[i].Action); // thêm hành động

            // thiết lập tiêu đề cho button
            controller.ListButtonLabels[i].text = actions[i].Title;
        }
    }

    // click đóng thông báo
    public void OnCloseClick()
    {
        // đóng thông báo
        gameObject.SetActive(false);

        // hủy thông báo
        if (ListActions[0] != null)
        {
            ListActions[0]();
        }
    }

    // click hoành động trong thông báo
    public void OnAction1Click()
    {
        gameObject.SetActive(false);

        // action 1
        if (ListActions[1] != null)
        {
            ListActions[1]();
        }
    }

    // click hoành động trong thông báo
    public void OnAction2Click()
    {
        gameObject.SetActive(false);

        // action 2
        if (ListActions[2] != null)
        {
            ListActions[2]();
        }
    }
}
