using System;
using UnityEngine;

/// <summary>
/// Holds every CarData and the index of the chosen car. That index is kept in PlayerPrefs under
/// prefsKey.
/// </summary>
public class CarDataManager : MonoBehaviour
{

    private const string prefsKey = "SavedLastCar";

    private int chosenCarIndex;

    public CarModel[] carModelsByLevel;
    public CarData[] datas;

    public CarData this[int index]
    {
        get
        {
            return datas[index];
        }
        set
        {
            datas[index] = value;
        }
    }

    public int Count
    {
        get
        {
            return datas.Length;
        }
    }

    public CarData LastChosen
    {
        get
        {
            return datas[chosenCarIndex];
        }
        set
        {
            // A car that is not in datas selects index 0. The choice is written to disk at once.
            chosenCarIndex = FindCarIndex(value);
            Save();
        }
    }

    public void Init()
    {
        LoadAll();
    }

    public int FindCarIndex(CarData car)
    {
        int index = Array.IndexOf(datas, car);
        if (index == -1)
        {
            index = 0;
        }
        return index;
    }

    /// <summary>
    /// Returns the last car with this model, or null if none matches. The GetRandomCarParams and
    /// GetRandomCar overloads use the result directly, so the model must be present.
    /// </summary>
    private CarData FindCarByModel(CarModel model)
    {
        CarData car = null;
        for (int i = 0; i < datas.Length; i++)
        {
            if (datas[i].model == model)
            {
                car = datas[i];
            }
        }

        return car;
    }

    /// <summary>
    /// Scrolls to the previous car
    /// </summary>
    /// <returns>The newly chosen car.</returns>
    public CarData ChoosePrevious()
    {
        chosenCarIndex--;
        if (chosenCarIndex < 0)
        {
            chosenCarIndex = Count - 1;
        }
        return LastChosen;
    }

    /// <summary>
    /// Scrolls to the next owned car in the reverse direction.
    /// </summary>
    /// <returns>The newly chosen car.</returns>
    public CarData ChoosePreviousOwned()
    {
        // Takes at most Count steps. If no car is owned, the loop ends back at the starting index
        // and returns that car anyway.
        int count = Count;
        do
        {
            ChoosePrevious();
            count--;
        }
        while (count > 0 && !LastChosen.IsOwned);
        return LastChosen;
    }

    /// <summary>
    /// Scrolls to the next car.
    /// </summary>
    /// <returns>The newly chosen car.</returns>
    public CarData ChooseNext()
    {
        chosenCarIndex++;
        if (chosenCarIndex >= Count)
        {
            chosenCarIndex = 0;
        }
        return LastChosen;
    }

    /// <summary>
    /// Scrolls to the next owned car in the forward direction.
    /// </summary>
    /// <returns>The newly chosen car.</returns>
    public CarData ChooseNextOwned()
    {
        int count = Count;
        do
        {
            ChooseNext();
            count--;
        }
        while (count > 0 && !LastChosen.IsOwned);
        return LastChosen;
    }

    public void UnlockCarsByLevel(int playerLevel)
    {
        for (int i = 0; i < datas.Length; i++)
        {
            if (!datas[i].isUnlocked && datas[i].CanAutoUnlock(playerLevel))
            {
                // Each newly unlocked car becomes the chosen one, so after the loop the last one
                // in array order stays selected.
                datas[i].Unlock();
                LastChosen = datas[i];
            }
        }
    }

    private void Save()
    {
        PlayerPrefs.SetInt(prefsKey, chosenCarIndex);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// This function is meant to be called at application closings (quits and pauses).
    /// </summary>
    public void SaveAll()
    {
        for (int i = 0; i < datas.Length; i++)
        {
            datas[i].Save(true);
        }
        PlayerPrefs.Save();
    }

    public void LoadAll()
    {
        for (int i = 0; i < datas.Length; i++)
        {
            datas[i].Load();
        }

        // The saved index is clamped to the array, and the >= 0 test covers an empty array. A car
        // that is not owned falls back to index 0.
        chosenCarIndex = Mathf.Clamp(PlayerPrefs.GetInt(prefsKey, 0), 0, Count - 1);
        if (chosenCarIndex >= 0 && !datas[chosenCarIndex].IsOwned)
        {
            chosenCarIndex = 0;
        }
    }

    /// <summary>
    /// Gets a car model, with a maximum sports level, specified as 'maxLevel', not inclusive.
    /// If maxLevel equals 5, then levels range from 1 to 4, for example.
    /// </summary>
    public CarModel GetRandomCarModel(int maxLevel)
    {
        // Picks index 0 to maxLevel - 1, capped at the array length. GetLevelByCarModel counts
        // from 1, so index i is level i + 1.
        if (maxLevel > carModelsByLevel.Length)
        {
            maxLevel = carModelsByLevel.Length;
        }
        return carModelsByLevel[UnityEngine.Random.Range(0, maxLevel)];
    }

    /// <summary>
    /// Returns the sports level of a car's model.
    /// Common cars are level 1, very fast are 3.
    /// </summary>
    public int GetLevelByCarModel(CarModel targetModel)
    {
        // Models not found in carModelsByLevel report level 1.
        int level = 1;
        for (int i = 0; i < carModelsByLevel.Length; i++)
        {
            if (carModelsByLevel[i] == targetModel)
            {
                level = i + 1;
                break;
            }
        }
        return level;
    }

    public CarParams GetRandomCarParams()
    {
        var index = UnityEngine.Random.Range(0, datas.Length);
        return datas[index].GetRandomParams();
    }

    public CarParams GetRandomCarParams(int upgradeCount)
    {
        var index = UnityEngine.Random.Range(0, datas.Length);
        return datas[index].GetRandomParams(upgradeCount);
    }

    public CarParams GetRandomCarParams(CarModel model)
    {
        return FindCarByModel(model).GetRandomParams();
    }

    public CarParams GetRandomCarParams(CarModel model, int upgradeCount)
    {
        return FindCarByModel(model).GetRandomParams(upgradeCount);
    }

    public CarData GetRandomCar(int maxLevel)
    {
        return FindCarByModel(GetRandomCarModel(maxLevel));
    }

    /// <summary>
    /// Number of cars that are owned (already bought)
    /// </summary>
    /// <returns></returns>
    public int GetOwnedCarCount()
    {
        int count = 0;

        for (int i = 0; i < datas.Length; i++)
        {
            if (datas[i].IsOwned)
            {
                count++;
            }
        }

        return count;
    }

    public int GetFullyUpgradedCarCount()
    {
        int count = 0;

        for (int i = 0; i < datas.Length; i++)
        {
            if (datas[i].IsFullyUpgraded())
            {
                count++;
            }
        }

        return count;
    }
}
