/*
 * Relays game milestones to whoever subscribes, and declares the delegate types the rest of the
 * program uses for its events. Global milestones are raised by callers through the public methods
 * of the same name, and each method forwards to its event when that event has subscribers.
 * Per-country news is wired by AddSubscription, which hooks private handlers onto a country's
 * countryEvents. Each handler unsubscribes itself before forwarding the country's name, so one
 * country reports a given milestone at most once per subscription. Handlers fed by two news events
 * detach from both, so whichever fires first wins.
 */
using UnityEngine;

public delegate void EmptyEvent();

public delegate void StringEvent(string value);

public delegate void IntEvent(int value);

public delegate void BoolEvent(bool value);

public delegate void EnumEvent(System.Enum value);

public delegate void CountryMapEvent(CountryMap country);

public delegate void CountryMapBoolEvent(CountryMap country, bool value);

public delegate void GameObjectEvent(GameObject obj);

public delegate void PopupEvent(Popup obj);

public delegate void PopupBoolEvent(Popup obj, bool value);

public delegate void ModificationButtonEvent(Modification mod, ButtonModification button);

public delegate void CountryTap(UnityEngine.EventSystems.PointerEventData eventData);

/// <summary>
/// Unlike the other delegates this one returns a value; if several methods are combined into one
/// instance, invoking it yields only the last method's result.
/// </summary>
public delegate CountryMap RandomInfectedCountry();

public delegate void BoolBoolActionEvent(bool isVirus, bool isWin, System.Action<EmptyEvent> addHandler);

public class GameLogicalEvents 
{
	/// <summary>
	/// The string events carry the name of the country concerned; the per-country handlers pass
	/// CountryMap.name.
	/// </summary>
	public event StringEvent InfectedNewCountryEvent;
	public event StringEvent CloseAllRegionEvent;
	public event StringEvent FirstDeathEvent;
	public event StringEvent More100InfectedEvent;
	public event StringEvent More1000InfectedEvent;
	public event StringEvent LittleUnrestEvent;
	public event StringEvent MediumUnrestEvent;
	public event StringEvent EndCureEvent;
	public event StringEvent HardUnrestEvent;

	/// <summary>
	/// Parameterless milestones; nothing in this class raises them by itself, only calls to the
	/// matching public methods below do.
	/// </summary>
	public event EmptyEvent CrachBanksEvent;
	public event EmptyEvent LotDeadEvent;
	public event EmptyEvent LotInfectedCountryEvent;
	public event EmptyEvent NobodyHealthyEvent;
	public event EmptyEvent VirusWillKillAllEvent;
	public event EmptyEvent VirusStartKillEvent;
	public event EmptyEvent VirusVeryStrongEvent;
	public event EmptyEvent MillionDeadEvent;
	public event EmptyEvent Million2DeadEvent;
	public event EmptyEvent Million3DeadEvent;
	public event EmptyEvent BillionDeadEvent;
	public event EmptyEvent FireDeadEvent;
	public event EmptyEvent StartProgressCureEvent;
	public event EmptyEvent ProgressCure90Event;
	public event EmptyEvent ProgressCure50Event;


	/// <summary>
	/// Each raiser checks for null first because invoking an event with no subscribers would throw
	/// a NullReferenceException; with none, the call does nothing.
	/// </summary>
	public void InfectedNewCountry(string name)
	{
		if(this.InfectedNewCountryEvent != null) 
		{
			this.InfectedNewCountryEvent(name);
		}
	}

	public void CloseAllRegion(string name)
	{
		if(this.CloseAllRegionEvent != null) 
		{
			this.CloseAllRegionEvent(name);
		}
	}

	/// <summary>
	/// Public, unlike the other per-country handlers, yet it still detaches itself from DeathNews0
	/// before forwarding, so later deaths in that country stay silent.
	/// </summary>
	public void FirstDeathInCountryHandler(CountryMap country)
	{
		country.countryEvents.DeathNews0 -= this.FirstDeathInCountryHandler;
		if(this.FirstDeathEvent != null) 
		{
			this.FirstDeathEvent(country.name);
		}
	}

	private void More100InfectedHandler(CountryMap country)
	{
		country.countryEvents.VirusNews5 -= this.More100InfectedHandler;
		if(this.More100InfectedEvent != null) 
		{
			this.More100InfectedEvent(country.name);
		}
	}

	private void More1000InfectedHandler(CountryMap country)
	{
		country.countryEvents.VirusNews6 -= this.More1000InfectedHandler;
		if(this.More1000InfectedEvent != null) 
		{
			this.More1000InfectedEvent(country.name);
		}
	}

	/// <summary>
	/// Listens to both UnresNews1 and UnresNews3 and detaches from both, so if UnresNews3 fires
	/// after UnresNews1 already did, nothing is reported again for that country.
	/// </summary>
	private void LittleUnrestHandler(CountryMap country)
	{
		country.countryEvents.UnresNews1 -= this.LittleUnrestHandler;
		country.countryEvents.UnresNews3 -= this.LittleUnrestHandler;
		if(this.LittleUnrestEvent != null) 
		{
			this.LittleUnrestEvent(country.name);
		}
	}

	/// <summary>
	/// Same two-source pattern as LittleUnrestHandler, for UnresNews4 and UnresNews2.
	/// </summary>
	private void MediumUnrestHandler(CountryMap country)
	{
		country.countryEvents.UnresNews4 -= this.MediumUnrestHandler;
		country.countryEvents.UnresNews2 -= this.MediumUnrestHandler;
		if(this.MediumUnrestEvent != null) 
		{
			this.MediumUnrestEvent(country.name);
		}
	}

	private void EndCureHandler(CountryMap country)
	{
		country.countryEvents.UnresNews7 -= this.EndCureHandler;
		if(this.EndCureEvent != null) 
		{
			this.EndCureEvent(country.name);
		}
	}

	/// <summary>
	/// Same two-source pattern, for UnresNews0 and UnresNews5.
	/// </summary>
	private void HardUnrestHandler(CountryMap country)
	{
		country.countryEvents.UnresNews0 -= this.HardUnrestHandler;
		country.countryEvents.UnresNews5 -= this.HardUnrestHandler;
		if(this.HardUnrestEvent != null) 
		{
			this.HardUnrestEvent(country.name);
		}
	}

	public void CrachBanks()
	{
			if(this.CrachBanksEvent != null) 
		{
			this.CrachBanksEvent();
		}
	}

	public void LotDead() 
	{
		if(this.LotDeadEvent != null) 
		{
			this.LotDeadEvent();
		}
	}

	public void LotInfectedCountry()
	{
		if(this.LotInfectedCountryEvent != null) 
		{
			this.LotInfectedCountryEvent();
		}
	}

	public void NobodyHealthy()
	{
		if(this.NobodyHealthyEvent != null) 
		{
			this.NobodyHealthyEvent();
		}
	}

	public void VirusWillKillAll()
	{
		if(this.VirusWillKillAllEvent != null) 
		{
			this.VirusWillKillAllEvent();
		}
	}

	public void VirusStartKill()
	{
		if(this.VirusStartKillEvent != null) 
		{
			this.VirusStartKillEvent();
		}
	}

	public void VirusVeryStrong()
	{
		if(this.VirusVeryStrongEvent != null) 
		{
			this.VirusVeryStrongEvent();
		}
	}
		
	public void MillionDead()
	{
		if(this.MillionDeadEvent != null) 
		{
			this.MillionDeadEvent();
		}
	}	

	public void Million2Dead()
	{
		if(this.Million2DeadEvent != null) 
		{
			this.Million2DeadEvent();
		}
	}

	public void Million3Dead()
	{
		if(this.Million3DeadEvent != null) 
		{
			this.Million3DeadEvent();
		}
	}	
		
	public void BillionDead()
	{
		if(this.BillionDeadEvent != null) 
		{
			this.BillionDeadEvent();
		}
	}	
		
	public void FireDead()
	{
		if(this.FireDeadEvent != null) 
		{
			this.FireDeadEvent();
		}
	}

	public void StartProgressCure()
	{
		if(this.StartProgressCureEvent != null) 
		{
			this.StartProgressCureEvent();
		}
	}

	public void ProgressCure90()
	{
		if(this.ProgressCure90Event != null) 
		{
			this.ProgressCure90Event();
		}
	}

	public void ProgressCure50()
	{
		if(this.ProgressCure50Event != null) 
		{
			this.ProgressCure50Event();
		}
	}

	/// <summary>
	/// Must run for each country before its news events fire, or that country's milestones are
	/// never forwarded. Calling it twice for the same country adds every handler twice; since each
	/// -= removes one copy, the second copy would forward the milestone once more.
	/// </summary>
	public void AddSubscription(CountryMap country)
	{
		country.countryEvents.DeathNews0 += this.FirstDeathInCountryHandler;
		country.countryEvents.VirusNews5 += this.More100InfectedHandler;
		country.countryEvents.VirusNews6 += this.More1000InfectedHandler;

		country.countryEvents.UnresNews1 += this.LittleUnrestHandler;
		country.countryEvents.UnresNews3 += this.LittleUnrestHandler;
		country.countryEvents.UnresNews4 += this.MediumUnrestHandler;
		country.countryEvents.UnresNews2 += this.MediumUnrestHandler;
		country.countryEvents.UnresNews7 += this.EndCureHandler;
		country.countryEvents.UnresNews0 += this.HardUnrestHandler;
		country.countryEvents.UnresNews5 += this.HardUnrestHandler;

	}
}
