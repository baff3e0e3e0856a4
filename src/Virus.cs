using UnityEngine;

/// <summary>
/// Вирус: его уровни модификаций (купленные и стартовые режима) за вычетом тех, что уже перекрыл антидот.
/// Действующие уровни модификации id - это [AntidotProgress[id], VirusProgress[id] + VirusProgressForStart[id]).
/// </summary>
public class Virus
{
	//заразность вируса без модификаций
	const float BaseInfectivity = 1f;
	//модификации 13 - 19 действуют в зависимости от страны
	const int FirstCountryModifi = 13;
	const int CountModifi = 20;
	const int MaxLevel = 3;

	public string NameVirus { get; set; }

	//число действующих уровней каждой модификации
	public float[] NowModifics = new float[CountModifi];

	float[] infect = new float[CountModifi];
	float[] sever = new float[CountModifi];
	float[] letality = new float[CountModifi];
	int nowCountModifi;

	//число уровней вируса
	public int GetNowCountModifi
	{
		get { return nowCountModifi; }
	}

	int VirusLevel(int id)
	{
		return Mathf.Min(MaxLevel, StaticData.VirusProgress[id] + StaticData.VirusProgressForStart[id]);
	}

	/// <summary> Пересчитать вирус по уровням вируса и антидота </summary>
	public void VirusChange()
	{
		nowCountModifi = 0;
		for (int i = 0; i < CountModifi; i++)
		{
			int v = VirusLevel(i);
			int a = StaticData.AntidotProgress[i];

			nowCountModifi += v;
			NowModifics[i] = Mathf.Max(0, v - a);
			infect[i] = sever[i] = letality[i] = 0;

			for (int l = a; l < v; l++)
			{
				ModData md = StaticData.VirusAndAnidotModifications[i][l];
				infect[i] += md.infect;
				sever[i] += md.sever;
				letality[i] += md.letality;
			}
		}
	}

	/// <summary> Заразность вируса без учёта страны </summary>
	public float GetFullInfectivity()
	{
		float result = BaseInfectivity;
		for (int i = 0; i < CountModifi; i++)
		{
			result += infect[i];
		}
		return result;
	}

	/// <summary> Заразность, тяжесть и смертельность вируса в этой стране </summary>
	public void GetStrongInfectivityForCounty(CountryInfo info, out float inf, out float non, out float dead)
	{
		inf = BaseInfectivity;
		non = 0;
		dead = 0;
		for (int i = 0; i < CountModifi; i++)
		{
			float weight = CountryWeight(info, i);
			inf += infect[i] * weight;
			non += sever[i] * weight;
			dead += letality[i] * weight;
		}
	}

	float CountryWeight(CountryInfo info, int id)
	{
		switch (id)
		{
			case FirstCountryModifi: return info.CountryTemperatureHot();
			case FirstCountryModifi + 1: return info.CountryTemperatureCold();
			case FirstCountryModifi + 2: return info.CountryClimateDry();
			case FirstCountryModifi + 3: return info.CountryClimateWet();
			case FirstCountryModifi + 4: return info.CountryUrbans();
			case FirstCountryModifi + 5: return info.CountryFarms();
			case FirstCountryModifi + 6: return info.CountryEconomicsPoor();
		}
		return 1f;
	}

	/// <summary> Прогресс лекарства от 0 до 1: доля перекрытых антидотом уровней вируса </summary>
	public float GetPerNowCurrentModifi()
	{
		float all = 0, cured = 0;
		for (int i = 0; i < CountModifi; i++)
		{
			int v = VirusLevel(i);
			for (int l = 0; l < v; l++)
			{
				float percent = StaticData.VirusAndAnidotModifications[i][l].Percent;
				all += percent;
				if (l < StaticData.AntidotProgress[i])
					cured += percent;
			}
		}

		if (all == 0)
			return 0;

		return Mathf.Min(1f, cured / all * StaticData.SpeedMedicalResearch);
	}
}
