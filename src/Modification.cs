/*
 * One row of upgrade buttons for one modification id, on either the virus or the antidote side.
 * The level reached is stored in StaticData.VirusProgress or AntidotProgress at index id. Refresh
 * shows bought levels opaque, the next level half-visible and clickable, and later levels hidden.
 * A click records the chosen index and forwards it to the parent DiseaseWindow. The parent's
 * change and bought events trigger a refresh, and Progress raises the stored level by one, up to
 * 3.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System;

public class Modification : MonoBehaviour {
	/// <summary>
	/// Indices into the progress arrays, one per modification row.
	/// </summary>
	public const int speedingVirus = 0, contagiousness = 1, incubationPeriod = 2, aeros = 3, immuneSystem = 4, chainFailure = 5, mutations = 6,
		paralyze = 7, limitPatientsKill = 8, limitHelicopterDeath = 9, advertisingVirus = 10, desinformation = 11, liquidVace = 12;
    public event ModificationButtonEvent ModifiChange;
	public int id;
	public bool isVirus;
	List<Image> images;
	List<Button> buttons;
	List<bool> modifBuyed;
	public DiseaseWindow Parent;
    public int[] Coasts;

    int mainIndex;
    int[] mainProgress;

	private int _nowIdModifi = -1;

	void Awake()
	{
		// Images come from this object and its children. buttons holds the Button on the same
		// object as each image, so both lists share the same index.
		images = GetComponentsInChildren<Image> ().ToList ();
		buttons = images.Select (x => x.transform.GetComponent<Button> ()).ToList ();
		modifBuyed = new List<bool> (buttons.Count);

		Parent.ModifiChangedEvent += ModifiChanged;
        Parent.ModifiBoughtEvent += Refresh;
        ModifiChange += Parent.ModifiChange;
	}

    void Start()
    {
        mainIndex = 0;
        mainProgress = isVirus ? StaticData.VirusProgress : StaticData.AntidotProgress;

        Refresh();
    }

    void ButtonClicked(ButtonModification BM)
    {
        _nowIdModifi = BM.index;
        if(ModifiChange != null)
        {
            ModifiChange(this, BM);
        }
    }

    void Refresh()
    {
        int index = 0;
        int[] prog = isVirus ? StaticData.VirusProgress : StaticData.AntidotProgress;
        foreach(var image in images)
        {
            ButtonModification buttonMod = image.GetComponent<ButtonModification>();
            buttonMod.index = index;

            // Removing the handler before adding it keeps exactly one subscription, even though
            // Refresh runs many times.
            buttonMod.OnClickButton-=ButtonClicked;
            buttonMod.OnClickButton+=ButtonClicked;

            // With prog[id] = 1: image 0 is bought (opaque, not clickable), image 1 is the next to
            // buy (half alpha, clickable) and images 2 and up are hidden.
            if (index < prog[id])
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
                buttons[index].enabled = false;
            }
            else if (index <= prog[id])
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0.5f);
                buttons[index].enabled = true;
            }
            else
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
                buttons[index].enabled = false;
            }

            index++;
        }
    }

    void Update()
	{
    }

	void ModifiChanged(int Modifi)
	{
		// Only the other rows reset: choosing a modification elsewhere clears this row's selection
		// and redraws it.
		if (Modifi != this.id) {
			_nowIdModifi = -1;
			Refresh ();
		}
	}

	public int nowIdModifi {
		get { return _nowIdModifi; }
	}

	public bool Progress ()
	{
		int[] prog = isVirus ? StaticData.VirusProgress : StaticData.AntidotProgress;
		// The level stops at 3. Going from 1 to 2 sets nowIdModifi to 1, the index of the level
		// just bought, and returns true. At 3 nothing changes and false is returned.
		if (prog [id] < 3) {
			prog [id]++;
			_nowIdModifi = prog [id] - 1;
			return true;
		}
		return false;
	}

    public override string ToString()
    {
        // A virus row with id 3 gives "modVirus3", and ToStringNowModifi then appends "id" and the
        // selected index, such as "modVirus3id1".
        return "mod" + (isVirus ? "Virus" : "Antidot") + id;
    }

	public string ToStringNowModifi(){
		return ToString () + "id" + nowIdModifi;
	}
}
