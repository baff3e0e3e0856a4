/*
 * Shows or hides one game mode's lock image and re-checks it about once a second. The free-version
 * flag is read only once, in Start.
 */
using UnityEngine;


public class CheckModeLocked : MonoBehaviour {
    public GameObject ImageLocked;
    public int ItemNumber;
    private bool freeVersion;
    private float timer = 1;

	void Start ()
	{
	    freeVersion = FreeOrPaidVersion.freeVersion;
		CheckImage();
	}

    void Update()
    {
        timer -= Time.deltaTime;
        // Resetting to 1 rather than adding keeps the check at no more than one per frame.
        if (timer <= 0)
        {
            CheckImage();
            timer = 1;
        }
    }

    void CheckImage()
    {
        // The lock is hidden when this item is bought, when item 2 is bought, or when this is not
        // the free version.
        if (DDDStoreManager.Instance.nonconsumables[ItemNumber].bought || DDDStoreManager.Instance.nonconsumables[2].bought || freeVersion == false)
        {
            ImageLocked .SetActive(false);
        }
        else
        {
            ImageLocked.SetActive(true);
        }
    }
}
