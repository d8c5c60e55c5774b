/*
 * Builds display text for level-unlock requirements. Level names map to spaced titles, and the
 * detailed lines are filled in only for the level matching UnlockingManager.instance.nextToUnlock;
 * every other level gets "???". Calls therefore need an UnlockingManager that has already run
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockingRequirementsStrings {
    
    public static string GetLevelFirstRequirement (Level level) {
        // A level outside the switch, such as None, gives "Unlock " with a trailing space.
        string str =string.Empty;
        switch (level) {
            case Level.GreenHills:
                str = "Green Hills";
                break;
            case Level.Shipwreck:
                str = "Shipwreck";
                break;
            case Level.SnowyPeaks:
                str = "Snowy Peaks";
                break;
            case Level.IceAge:
                str = "Ice Age";
                break;
            case Level.LandOfFire:
                str = "Land Of Fire";
                break;
        }
        return "Unlock " + str;
    }

    public static string GetLevelSecondRequirement (Level level, int metersToTravel) {
        // Only the current unlock target shows real numbers, so later levels stay hidden as "???".
        if (level == UnlockingManager.instance.nextToUnlock){
            return "Travel " + metersToTravel + " meters in one run";
        }
        else{
            return "???";
        }
    }

    public static string GetLevelThirdRequirement (Level level, int numberOfMugs, string specialCondition) {
        if (level == UnlockingManager.instance.nextToUnlock){
            // specialCondition follows a space: 40 and "in one run" give "Collect 40 mugs of mead
            // in one run", while an empty condition leaves a trailing space.
            return "Collect " + numberOfMugs + " mugs of mead " + specialCondition;
        }
        else{
            return "???";
        }
    }

    public static string GetLevelFourthRequirement (Level level, int numberOfKegs, string specialCondition) {
        if (level == UnlockingManager.instance.nextToUnlock){
            return "Collect " + numberOfKegs + " kegs " + specialCondition;
        }
        else{
            return "???";
        }
    }

    public static string GetSerpentLevelRequirement () {
        return "Buy at shop";
    }

    public static string GetSpecialShipTitle () {
        return "To unlock a special ship";
    }

}
