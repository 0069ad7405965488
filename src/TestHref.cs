/*
 * Logs the name of each href clicked in this GameObject's TextPic, listening only while the
 * component is enabled.
 */
using UnityEngine;

public class testHref : MonoBehaviour {
    public UnityEngine.UI.Extensions.TextPic textPic;
    void Awake() {
        // Awake runs before OnEnable, so textPic is already set when the listener is added.
        textPic = GetComponent<UnityEngine.UI.Extensions.TextPic>();
    }

    void OnEnable() {
        textPic.onHrefClick.AddListener(OnHrefClick);
    }

    void OnDisable() {
        textPic.onHrefClick.RemoveListener(OnHrefClick);
    }

    void OnHrefClick(string hrefName) {
        Debug.Log("Click on the " + hrefName);
    }

    
}
