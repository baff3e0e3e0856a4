using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class MailBoxItem : MonoBehaviour , IPointerDownHandler
{
    CanvasGroup cgroup;//Компонент который позволяет задавать прозрачность всему объекту сразу
    bool isRead;//Прочитано уже сообщение или нет

    public event EmptyEvent ReadedEvent;

    public TransScript From, Message;
    public Text Date;
    public Image NonReaded;

    public void Init( string fromText, string dateText, string MessageText, bool isread )
    {
        cgroup = GetComponent<CanvasGroup>();
        From.Text = fromText;
        Date.text = dateText;
        Message.Text = MessageText;
        isRead = isread;
        if( isRead) {//Если сообщение уже прочитано
            cgroup.alpha = 0.5f;//Задаем полу прозрачность
            NonReaded.gameObject.SetActive(false);//Убираем иконку непрочитанного сообщения
        }
    }

    public void OnPointerDown( PointerEventData eventData )
    {
        if( isRead == false) {//работаем, только если сообщение непрочитано
            isRead = true;
            cgroup.alpha = 0.5f;
            NonReaded.gameObject.SetActive(false);
            if( ReadedEvent != null ) {
                ReadedEvent();
            }
        }
    }

    public string GetSaveString() {
        return string.Format("{0}&{1}&{2}&{3}", From.Text, Date.text, Message.Text, isRead);
    }
}
