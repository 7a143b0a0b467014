/*
 * Shows or hides a projector object from the stored render quality setting, read at start and
 * again on each UpdateQuality call.
 */
using UnityEngine;

public class CameraQualityCheck : MonoBehaviour {
    public Transform m_projector;

    private int m_quality;

	void Start () {
        UpdateQuality();
    }

    public void UpdateQuality()
    {
        m_quality = PlayerPrefs.GetInt(Core.GameSettings.PlayerPrefs_RenderQuality, 1);

        // When no setting is stored the value is 1, so the projector stays active; only quality 2
        // hides it.
        if (m_quality == 2)
        {
            m_projector.gameObject.SetActive(false);
        }
        else
        {
            m_projector.gameObject.SetActive(true);
        }
    }

    void Update () {
	}
}
