/*
 * Shows the UI for the current zone and hides the others, reacting to zone change and character
 * change events. Each zone entry pairs a zone value with a background and a container, and the
 * container is shown only below level 3. _previousZone records which zone is up, so a change hides
 * that one before showing the new one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIZone : MonoBehaviour
{
    [Serializable]
    public class ZoneClass
    {
        public Character.Zone Zone;
        public GameObject Container;
        public GameObject BG;

        /// <summary>
        /// The background always appears; from level 3 on the container stays hidden.
        /// </summary>
        public void ShowZone()
        {
            this.BG.SetActive(true);

            if (Character.Selected.Level >= 3) { return; }

            Container.SetActive(true);
        }

        public void HideZone()
        {            
            Container.SetActive(false);
            BG.SetActive(false);
        }
    }

    public ZoneClass[] Zones;
    public GameObject TrainExercises;

    private Character.Zone _previousZone;

    void Start()
    {
        this.HideAll();
        _previousZone = Character.Selected.CurrentZoneEnum;
        this.ZoneChange(_previousZone);
    }

    void HideAll()
    {
        for(int i = 0; i < this.Zones.Length; i++)
        {
            this.Zones[i].HideZone();
        }
    }

    /// <summary>
    /// Hides every zone other than the one in _previousZone.
    /// </summary>
    void HideAllExceptCurrent()
    {
        for(int i = 0; i < this.Zones.Length; i++)
        {
            if(_previousZone != this.Zones[i].Zone) { this.Zones[i].HideZone(); }
        }
    }

    /// <summary>
    /// If z equals the previous zone, that zone is hidden and then shown again; all entries that
    /// share a zone value are affected.
    /// </summary>
    void ZoneChange(Character.Zone z)
    {
        for (int i = 0; i < this.Zones.Length; i++)
        {
            if (_previousZone == this.Zones[i].Zone)
            {
                this.Zones[i].HideZone();
            }
        }

        for (int i = 0; i < this.Zones.Length; i++)
        {
            if (z == this.Zones[i].Zone)
            {
                this.Zones[i].ShowZone();
            }
        }

        _previousZone = z;
    }

    /// <summary>
    /// On character change every zone is hidden and the current one is rebuilt from scratch, using
    /// the zone read from the newly selected character.
    /// </summary>
    void ShowInstantZone()
    {
        this.HideAll();
        _previousZone = Character.Selected.CurrentZoneEnum;
        this.ZoneChange(_previousZone);

        if (Character.Selected.Level >= 3) { return; }

        for (int i = 0; i < this.Zones.Length; i++)
        {
            if (Character.Selected.CurrentZoneEnum == this.Zones[i].Zone)
            {
                this.Zones[i].Container.SetActive(true);
            }
        }
    }

    void OnEnable()
    {
        EventManager.CharacterChanged += ShowInstantZone;
        EventManager.ZoneChange += ZoneChange;
    }

    void OnDisable()
    {
        EventManager.CharacterChanged -= ShowInstantZone;
        EventManager.ZoneChange -= ZoneChange;
    }
}
