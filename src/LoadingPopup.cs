using UnityEngine;


/// <summary>
/// Shared loading overlay, created on first use from Popups/LoadingPopup.
/// </summary>
public class LoadingPopup : MonoBehaviour
{
    public UILabel lblMessage;
    public static LoadingPopup Instance { get; set; }


    void Awake()
    {
        Instance = this;
    }

    // hiển thị popup loading
    public static void Show(string message = "Đang tải...")
    {
        // chưa tồn tại loading được hiển thị
        if (Instance == null)
        {
            // liên kết tới prefab đã cài đặt
            GameObject loading_go = Instantiate(Resources.Load("Popups/LoadingPopup")) as GameObject;
            loading_go.transform.parent = PopupManager.Instance.transform;
            loading_go.transform.localPosition = Vector3.zero;
            loading_go.transform.localScale = Vector3.one;
            loading_go.transform.parent = PopupManager.Instance.transform;
        }

        Instance.gameObject.SetActive(true);
        Instance.lblMessage.text = message;
    }

    // ẩn popup loading
    public static void Hide()
    {
        // Hide expects Show to have run at least once, or Instance is still null.
        Instance.gameObject.SetActive(false);
    }
}
