/*
 * Holds per-racer AI skill data for the current race. Awake registers the static instance and
 * builds one entry per racer from the current map's AI settings. AICar.Init reads them by car id,
 * so this Awake must run before that.
 */
using UnityEngine;

public class AIManager : MonoBehaviour {
    public static AIManager instance;

    private float[] racerSkills;
    private float[] racerSkillModifiers;
    private AISkillData[] skillDatas;

    void Awake() {
        instance = this;
        RaceData r = RaceData.current;
        MapAIData m = r.map.mapAIData;
        InitForRacerCount(r.RacerCount, m.skill, m.skillModifier, m.nitroFactor);
    }

    public void InitForRacerCount(int racerCount, float mapAISkill, float mapAISkillModifier, float mapAINitroFactor) {
        skillDatas = new AISkillData[racerCount];

        // Racer 0 gets base skill 1, no modifier and nitro factor 0; every other racer gets the
        // map's values.
        skillDatas[0] = new AISkillData(1f, 0f, 0f);
        for(int i = 1; i < racerCount; i++)
            skillDatas[i] = new AISkillData(mapAISkill, mapAISkillModifier, mapAINitroFactor);
    }

    public AISkillData GetSkillData(int racerID) {
        // Before initialisation, or for ids at or beyond the racer count, it returns defaults of
        // skill 1, modifier 0 and nitro factor 1.
        if(skillDatas == null || racerID >= skillDatas.Length) {
            return new AISkillData(1f, 0f, 1f);
        }

        return skillDatas[racerID];
    }
}

/// <summary>
/// Holds one racer's base skill, the strength of its distance-based skill change, and its nitro
/// duration factor.
/// </summary>
public class AISkillData {
    public float baseSkill;
    public float modifier;
    public float nitroFactor;

    public AISkillData(float baseSkill, float modifier, float nitroFactor) {
        this.baseSkill = baseSkill;
        this.modifier = modifier;
        this.nitroFactor = nitroFactor;
    }
}
