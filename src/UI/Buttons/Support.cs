/*
 * Turns the attached Button into a contact link that opens a support mail draft; its subject and
 * body carry the device identifier, model and operating system.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    [RequireComponent(typeof(Button))]
    public class Support : MonoBehaviour
    {
        public string m_strSubject;
        public string m_strBody;
        public readonly string Mail = "support@game-help.example";

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        void OnDestroy()
        {
            GetComponent<Button>().onClick.RemoveListener(OnClick);
        }

        void OnClick()
        {
            string subject = MyEscapeURL(SystemInfo.deviceUniqueIdentifier.ToString() + " / " + m_strSubject);
            
            string body = MyEscapeURL(m_strBody + " FROM:" + SystemInfo.deviceModel + " " + SystemInfo.operatingSystem +
                "\n Расскажите нам о Вашей проблеме: ");
            Application.OpenURL("mailto:" + Mail + "?subject=" + subject + "&body=" + body);
        }

        private string MyEscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }
    }
}
