/*
 * Keeps an inbox of mail items drawn from a fixed pool of pre-placed objects, adds one when a
 * qualifying symptom is bought, and saves and restores the list as text. Init must run first to
 * fill the pool. Each shown item is pushed on a stack, placed as the container's first child and
 * counted in CountText. The save format joins items with '|' and fields with '&'.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
public class MailBoxWindow : WindowsGame {

    public List<MailBoxItem> NotBadResizeList;
    Queue<MailBoxItem> PoolMessage;
    Stack<MailBoxItem> Messanges;
    GameObject ItemPref;
    public CountMessageText CountText;

    public Transform Container;

    RandomInfectedCountry GetRandomInfectedCountry;
    
    public void Init(RandomInfectedCountry GetRandomInfectedCountryMethod, StringEvent PlaySoundMethod) {

        GetRandomInfectedCountry = GetRandomInfectedCountryMethod;
        ItemPref = StaticData.LoadPrefab("ItemMailBox");
        Messanges = new Stack<MailBoxItem>();
        PoolMessage = new Queue<MailBoxItem>();
        foreach( var item in NotBadResizeList ) {
            item.Init("null", "null", "null", false);
            PoolMessage.Enqueue(item);
            item.gameObject.SetActive(false);
        }
    }

    public void VirusBoughtSymptomHandler( Modification mod ) {
        if( mod.transform.parent.name == "Symptoms" ) {//если какая-то модификация внутри окна вируса добавилась в список куплей
            if( StaticData.AntidotProgress[mod.id] - StaticData.VirusProgress[mod.id] < 0 ) {//и это симптом, и его время проявиться !!покупки уже добавлены!!!
                CountText.NewMessage();
                // Items are not returned to the pool, so at most NotBadResizeList.Count messages
                // can exist; Dequeue on an empty queue throws.
                var  Mess = PoolMessage.Dequeue();
                Mess.transform.SetAsFirstSibling();
                Mess.Init(GetRandomInfectedCountry().name, string.Format("[{0:d.MM.yyyy}]", StaticData.NowDate), "Message" + mod.ToStringNowModifi(), false);
                Mess.ReadedEvent += CountText.MessageReaded;
                Messanges.Push(Mess);
                Mess.gameObject.SetActive(true);
            }
        }
    }

    public void LoadMailBox(string value) {
        string[] settings, messages = value.Split('|');
        // Reversing and then pushing restores the saved stack order, and SetAsFirstSibling leaves
        // the newest item on top. An empty input splits into one empty entry, which the check
        // below skips.
        System.Array.Reverse(messages);//Сохранены от нового к старому
        bool isRead;
        foreach( var message in messages ) {
            settings = message.Split('&');//Читаем одно сообщения и разбиваем его на данные
            if( settings[0] != string.Empty ) {//Если сообщение не пустое
                var item = PoolMessage.Dequeue();
                item.transform.SetAsFirstSibling();
                // Parses the True/False text that bool formatting writes in GetSaveString.
                isRead = System.Convert.ToBoolean(settings[3]);
                item.Init(settings[0], settings[1], settings[2], isRead);

                if( !isRead ) {//Если сообщение не прочитано
                    item.ReadedEvent += CountText.MessageReaded;
                    CountText.NewMessage();
                }else {
                    // Read messages raise the total without going through NewMessage and get no
                    // ReadedEvent handler.
                    CountText.Count ++;
                }
                Messanges.Push(item);
                item.gameObject.SetActive(true);
            }
        }
    }

    public string GetSaveStringMailBox() {
        StringBuilder SaveMassages = new StringBuilder();
        // Stack.ToArray lists items newest first, which is the order LoadMailBox expects; an empty
        // stack saves as an empty string.
        MailBoxItem[] items = Messanges.ToArray();
        int count = items.Length;
        for( int i = 0; i < count; i++ ) {
            var item = items[i];
            SaveMassages.Append(item.GetSaveString());
            if(i + 1 != count) {
                SaveMassages.Append('|');
            }
        }
        return SaveMassages.ToString();
    }
}
