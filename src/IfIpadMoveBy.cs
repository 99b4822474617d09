using UnityEngine;

/// <summary>
/// Places the object horizontally by screen aspect, for inspector-set offsets.
/// </summary>
public class IfIpadMoveBy : MonoBehaviour {

    private const float iPadRes = 0.75f;
    private const float iPhone5Res = 0.5625f;

    public float moveByMaximum;

	void Start () {
        Debug.Log(Camera.mainCamera.aspect);
        Debug.Log(Screen.width + " " + Screen.height);

        // Aspect is width over height, so on a portrait screen it sits near the two constants.
        float aspectRatio = (float)Screen.width / (float)Screen.height;
        
        Vector3 screenPosition = this.transform.position;
        screenPosition = Camera.main.WorldToScreenPoint(screenPosition);

        Debug.Log(iPhone5Res + " " + iPadRes + " " + aspectRatio);
        // The aspect is first placed between the two devices' aspects (0 on an iPhone 5, 1 on an
        // iPad); aspects outside them are clamped to the nearer one.
        float moveByFactor = Mathf.Lerp(iPhone5Res, iPadRes, Mathf.InverseLerp(iPhone5Res, iPadRes, aspectRatio));

        Debug.Log(moveByFactor);
        // x is replaced outright rather than shifted; moveByMaximum is read as screen pixels here.
        screenPosition.x = moveByMaximum * moveByFactor;

        screenPosition = Camera.main.ScreenToWorldPoint(screenPosition);

        this.transform.position = screenPosition;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(this.transform.position, this.transform.position + new Vector3(moveByMaximum, 0f, 0f));
    }
}
