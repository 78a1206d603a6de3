/*
 * Tracks the threshold steps of one map goal, which of them the player has reached, and the
 * percentage reached. Init picks the comparison direction from the goal type and must run before
 * any reward or completion check. The reward methods either preview or claim the rewards for steps
 * newly reached by a value. Claimed steps are skipped later, so each step pays once. The completed
 * flags are saved as one bit per step and restored by Load.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class Goal
{
    public GoalType type;
    /// <summary>
    /// Stays false until Init runs, so before Init every type compares downwards.
    /// </summary>
    bool countingUpwards; //from lowest to highest e.g 0 -> 100
    public GoalStep[] steps;
    public int completionPercent;

    public Goal(GoalType type, GoalStep[] steps)
    {
        this.type = type;
        this.steps = steps;
    }

    public void Init()
    {
        // Checkpoints reaches a step when the value is at least the step value. Every other type
        // reaches it when the value is at most the step value, as with finishing positions where
        // lower is better.
        countingUpwards = type == GoalType.Checkpoints; //checkpoints counts up, else count down, aka. position, duelWin
    }

    public int TotalSteps
    {
        get
        {
            return steps.Length;
        }
    }

    public void CalcPercent()
    {
        int achieved = 0;
        for (int i = 0; i < steps.Length; i++)
        {
            if (steps[i].completed)
                achieved++;
        }

        // Share of completed steps, rounded: 2 of 3 gives 66.67, stored as 67.
        completionPercent = Mathf.RoundToInt(((float)achieved / (float)steps.Length) * 100);
    }

    public Reward GetTotalNotEarnedReward()
    {
        var reward = new Reward();
        for (int i = 0; i < steps.Length; i++)
        {
            // Sums the rewards of all open steps regardless of value. Operator + returns new
            // Reward objects, so the step rewards themselves are not altered.
            if (!steps[i].completed)
                reward += steps[i].reward;
        }
        return reward;
    }

    public Reward GetTotalEarnedReward(int achievedValue, bool markCompleted = true)
    {
        var reward = new Reward();
        for (int i = 0; i < steps.Length; i++)
        {
            // Already completed steps are skipped, which keeps a step from paying twice. With
            // markCompleted false nothing changes, and MapData uses that to preview a reward.
            if (!steps[i].completed && CheckAchievedValue(achievedValue, steps[i].value))
            {
                reward += steps[i].reward;
                if (markCompleted)
                    steps[i].completed = true;
            }
        }

        if (markCompleted)
            CalcPercent();

        return reward;
    }

    public Reward[] GetEarnedRewards(int achievedValue, bool markCompleted = true)
    {
        var rewards = new List<Reward>();
        for (int i = 0; i < steps.Length; i++)
        {
            if (!steps[i].completed && CheckAchievedValue(achievedValue, steps[i].value))
            {
                rewards.Add(steps[i].reward.Copy());
                if (markCompleted)
                    steps[i].completed = true;
            }
        }

        if (markCompleted)
            CalcPercent();

        return rewards.ToArray();
    }

    public void MarkCompleted(int achievedValue)
    {
        for (int i = 0; i < steps.Length; i++)
        {
            // Same selection as the reward methods, but only the flags change.
            if (!steps[i].completed && CheckAchievedValue(achievedValue, steps[i].value))
            {
                steps[i].completed = true;
            }
        }
        CalcPercent();
    }

    private bool CheckAchievedValue(int achievedValue, int stepValue)
    {
        // Example for Position with steps valued 1, 2, 3: an achieved 2 reaches the steps valued 2
        // and 3. For Checkpoints with steps 30, 20, 10: an achieved 25 reaches 20 and 10.
        if (countingUpwards)
            return achievedValue >= stepValue;

        else
            return achievedValue <= stepValue;

    }

    public StringBuilder AppendSaveTo(StringBuilder builder)
    {
        for (int i = 0; i < steps.Length; i++)
        {
            // No separator between bits, so the appended text has one entry per step.
            builder.Append(steps[i].completed.ToBit());
        }

        return builder;
    }

    public void Load(string dataString)
    {
        // Each bit is applied to the step at the same index. The string must not hold more entries
        // than there are steps, or steps[i] goes out of range. Fewer entries leave the later steps
        // unchanged.
        var dataPieces = Helper.ParseStringToBoolArray(dataString);

        for (int i = 0; i < dataPieces.Length; i++)
        {
            steps[i].completed = dataPieces[i];
        }
        CalcPercent();
    }

    [Serializable]
    public class GoalStep
    {
        /// <summary>
        /// Threshold compared with the achieved value in the direction set by Init.
        /// </summary>
        public int value;
        public Reward reward;
        public bool completed;
        public GoalTrophy trophy;
    }

    /// <summary>
    /// Step order encodes the trophy, checked best first: index 0 gold, 1 silver, 2 bronze.
    /// Position and Checkpoints need at least three steps and DuelWin at least one. All other types
    /// get None.
    /// </summary>
    public GoalTrophy GetTrophy()
    {
        switch (type)
        {
            case GoalType.Position:
            case GoalType.Checkpoints: //checkpoint counts can also have trophies
                if (steps[0].completed)
                    return GoalTrophy.Gold;
                else if (steps[1].completed)
                    return GoalTrophy.Silver;
                else if (steps[2].completed)
                    return GoalTrophy.Bronze;
                else
                    return GoalTrophy.None;

            case GoalType.DuelWin:
                if (steps[0].completed)
                    return GoalTrophy.Gold;
                else
                    return GoalTrophy.None;
        }
        return GoalTrophy.None;
    }
}
