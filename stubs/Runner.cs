// Plays the game's part for the stand-in of the map-generator API: it takes name=value arguments,
// creates RMScript, calls Main and prints what the stand-in recorded.
using System;
using RandomMap;

public static class Runner
{
    public static void Main(string[] args)
    {
        RMScript map = Run(args);
        Console.WriteLine($"status: {map.StatusText} ({map.Progress})");
        Console.WriteLine($"terrain: {map.Terrain}");
        foreach (Unit unit in map.Units)
        {
            Console.WriteLine($"unit {unit.ID} {unit.Proto} player {unit.Player} at {unit.X},{unit.Z}");
        }
        foreach (Army army in map.Armies)
        {
            Console.WriteLine($"army {army.ID} {army.Name} player {army.Player}: units {String.Join(" ", army.Units)}");
        }
        for (int n = 0; n < map.Triggers.Count; n++)
        {
            Trigger trigger = map.Triggers[n];
            Console.WriteLine($"trigger {n} {trigger.Name} active={trigger.Active} loop={trigger.Loop} priority={trigger.Priority}");
            trigger.Conditions.ForEach(condition => Console.WriteLine("    if " + condition));
            trigger.Effects.ForEach(effect => Console.WriteLine("    do " + effect));
        }
        foreach (var questVar in map.QuestVars)
        {
            Console.WriteLine($"quest var {questVar.Key} = {questVar.Value}");
        }
    }

    // playerN=Civ makes player N a human player of that civ; every other pair is a map variable.
    public static RMScript Run(string[] args)
    {
        RMScript map = new RMScript();
        foreach (string arg in args)
        {
            string[] pair = arg.Split('=', 2);
            if (pair[0].StartsWith("player") && Int32.TryParse(pair[0].Substring(6), out int nPlayer))
            {
                map.Civs[nPlayer] = pair[1];
            }
            else
            {
                map.Variables[pair[0]] = pair[1];
            }
        }
        map.Main();
        return(map);
    }
}
