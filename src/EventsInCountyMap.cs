/*
 * Turns one country's state into news events: WhatHappend compares the infected-plus-dead and dead
 * shares with fixed thresholds and raises each event whose threshold is passed, and
 * CheckFirstDeath raises the death news. It keeps no state besides the country, so the same events
 * fire again on every call while a threshold stays passed.
 */
using System;

using UnityEngine;

public class EventsInCountyMap {

    CountryMap Country;

    public EventsInCountyMap(CountryMap country)
    {
        Country = country;
    }

    public event CountryMapEvent UnresNews0;
    public event CountryMapEvent UnresNews1;
    public event CountryMapEvent UnresNews2;
    public event CountryMapEvent UnresNews3;
    public event CountryMapEvent UnresNews4;
    public event CountryMapEvent UnresNews5;
    public event CountryMapEvent UnresNews7;

    public event CountryMapEvent VirusNews5;
    public event CountryMapEvent VirusNews6;

    public event CountryMapEvent DeathNews0;

    public void WhatHappend()
    {
        // Example: 65% infected or dead raises VirusNews5 and VirusNews6, then one of UnresNews1
        // or UnresNews3 and one of UnresNews4 or UnresNews2.
        var inf = Country.GetPerInfected + Country.GetPerDead;

        if (inf > 0.01f)
        {
            if (VirusNews5 != null)
                VirusNews5(Country);
        }

        if (inf > 0.2f)
        {
            if (VirusNews6 != null)
                VirusNews6(Country);
        }
        

        if (inf > 0.5f)
        {
            // Integer Random.Range excludes its upper bound, so each pick is 0 or 1 with equal
            // chance.
            switch (UnityEngine.Random.Range(0, 2))
            {
                case 0:
                    {
                        if (UnresNews1 != null)
                            UnresNews1(Country);
                        break;
                    }

                case 1:
                    {
                        if (UnresNews3 != null)
                            UnresNews3(Country);
                        break;
                    }
            }
        }

        if (inf > 0.6f)
        {
            switch (UnityEngine.Random.Range(0, 2))
            {
                case 0:
                    {
                        if (UnresNews4 != null)
                            UnresNews4(Country);
                        break;
                    }

                case 1:
                    {
                        if (UnresNews2 != null)
                            UnresNews2(Country);
                        break;
                    }
            }
        }

        // These use the dead share alone; above 70% dead, both UnresNews7 and one of UnresNews0 or
        // UnresNews5 fire.
        if (Country.GetPerDead > 0.5f)
        {
            if (UnresNews7 != null)
                UnresNews7(Country);
        }

        if (Country.GetPerDead > 0.7f)
        {
            switch (UnityEngine.Random.Range(0, 2))
            {
                case 0:
                    {
                        if (UnresNews0 != null)
                            UnresNews0(Country);
                        break;
                    }

                case 1:
                    {
                        if (UnresNews5 != null)
                            UnresNews5(Country);
                        break;
                    }
            }
        }
    }

    public void CheckFirstDeath()
    {
        if (DeathNews0 != null)
            DeathNews0(Country);
    }
}
