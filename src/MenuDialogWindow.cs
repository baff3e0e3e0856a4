/*
 * Yes/no dialog used by the menus, which stores the message type it was opened with and whether
 * the user accepted. Accept and Cancel set the answer before they raise this class's own
 * WinStartCloseEvent and start the fade-out, so listeners can already read accept. The bonus
 * handlers also record the daily bonus day in PlayerPrefs and can start the choose-country
 * tutorial the first time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuDialogWindow : WindowsGame {
    
		public event EmptyEvent WinStartCloseEvent;
		public Sounder soundBonus;
		public TransScript message;
		private int _nowTypeMessage;
		private bool _accept;

    public int nowTypeMessage
    {
        get { return _nowTypeMessage; }
    }

		public bool accept{
				get {
						return _accept;
				}
		}

		/// <summary>
		/// The message key is built from the type, so type 2 sets the text to "MenuDialog2".
		/// </summary>
		public void ShowWindows (int type){
				_nowTypeMessage = type;
				this.message.Text = "MenuDialog" + type;
				base.ShowWindows ();
		}




		/// <summary>
		/// The answer is stored before the event is raised because MenuWindow reads accept once the
		/// dialog has closed.
		/// </summary>
		public void OnAcceptClick (){
				_accept = true;
				if (WinStartCloseEvent != null)
						WinStartCloseEvent ();
				base.CloseWindows ();
		}

		public void OnCancelClick (){
				_accept = false;
				if (WinStartCloseEvent != null)
						WinStartCloseEvent ();
				base.CloseWindows ();
		}

    public void ToBonus()
    {
        this._accept = true;
        if (this.WinStartCloseEvent != null)
        {
            this.WinStartCloseEvent();
        }
        base.CloseWindows();
        // The last claim day is stored as today's OLE Automation date truncated to an int. A
        // matching value means the bonus was already taken today.
        if(PlayerPrefsHelper.HasKey("DailyBonus"))
        {
            if (PlayerPrefsHelper.GetInt("DailyBonus", 0) == (int)DateTime.Today.ToOADate())
            {
                if(PlayerPrefs.HasKey("StartGameTutorialFirst"))
                {

                }
                else
                {
                    PlayerPrefsHelper.SetInt("StartGameTutorialFirst", 1);
                    this.CloseWindows();
                    TutorChooseCountry.activeTutor = true;
                }
            }
            else
            {
                PlayerPrefs.SetInt("DailyBonus", (int)DateTime.Today.ToOADate());
                PlayerPrefs.Save();
                // The static flag is read by the next WindowsGame.Update, which turns it into
                // DailyBonus.activeMessage.
                ActivateBonus = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("DailyBonus", (int)DateTime.Today.ToOADate());
            PlayerPrefs.Save();
            ActivateBonus = true;
        }
    }

    public void OnCanceBonus()
    {
        // The 20 DNA is granted on this path whether or not the tutorial flag exists. The first
        // time, the tutorial flag is written and the tutorial starts in place of the normal close
        // event.
        DataController.hasDailyCoin = true;
        StaticData.NowDna += 20;
        if (PlayerPrefs.HasKey("StartGameTutorialFirst"))
        {
            this._accept = false;
            if (this.WinStartCloseEvent != null)
            {
                this.WinStartCloseEvent();
            }
            base.CloseWindows();
        }
        else
        {
            PlayerPrefs.SetInt("StartGameTutorialFirst", 1);
            PlayerPrefs.Save();
            this.CloseWindows();
            TutorChooseCountry.activeTutor = true;
        }
    }
}
