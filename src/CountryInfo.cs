/*
 * Holds one country's population, traits and neighbour names as filled in by StaticData. It also
 * turns each trait into a numeric weight of 1, 0.5 or 0.
 */
using System.Collections.Generic;

public class CountryInfo
{
    public int id;
    public string name;
    public decimal population;//население
    public CountryType typeCountry;
    public CountryTemperature temperature;
    public CountryClimate climate;
    public CountryEconomics economics;
    public CountryUrban urbanization;
    // Neighbours countries
    public List<string> Neighbour;

    public override string ToString()
    {
        // The neighbour list is left out of the text.
        return string.Format("{0} {1} {2} {3} {4} {5} {6} {7}", id, name, population, typeCountry, temperature, climate, economics, urbanization);
    }

    //если страна жаркая
    public float CountryTemperatureHot()
    {
        // A match scores 1, the middle value Norm scores 0.5, and anything else scores 0. A Norm
        // country therefore scores 0.5 on both the hot and the cold weight.
        return (temperature == CountryTemperature.Hot) ? 1 : ((temperature == CountryTemperature.Norm) ? 0.5f : 0);
    }
    //если страна холодная
    public float CountryTemperatureCold()
    {
        return (temperature == CountryTemperature.Cold) ? 1 : ((temperature == CountryTemperature.Norm) ? 0.5f : 0);
    }
    //если страна сухая
    public float CountryClimateDry()
    {
        // Climate has no middle value: only an exact Dry or Wet match scores 1.
        return (climate == CountryClimate.Dry) ? 1 : 0;
    }
    //если страна влажная
    public float CountryClimateWet()
    {
        return (climate == CountryClimate.Wet) ? 1 : 0; ;
    }
    //если страна богатая
    public float CountryEconomicsRich()
    {
        // NotReach sits between Rich and Poor and scores 0.5 on both weights.
        return (economics == CountryEconomics.Rich) ? 1 : ((economics == CountryEconomics.NotReach) ? 0.5f : 0);
    }
    //если страна бедная
    public float CountryEconomicsPoor()
    {
        return (economics == CountryEconomics.Poor) ? 1 : ((economics == CountryEconomics.NotReach) ? 0.5f : 0);
    }
    //если страна городская
    public float CountryUrbans()
    {
        // Urbanization, like climate, scores a plain 1 or 0.
        return (urbanization == CountryUrban.Urbanized) ? 1 : 0;
    }
    //если страна фермерская
    public float CountryFarms()
    {
        return (urbanization == CountryUrban.Farm) ? 1 : 0; ;
    }
}
