// A plain stand-in for the game's map-generator API (namespace RandomMap), which can't be had.
// It holds only the members that src/ calls and records what the script asks for, so that a run
// can be read; it never runs a trigger and never solves placement: that is the game's work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace RandomMap
{
    public record Class(string Name);

    public record Area(string Name, float X, float Z, float Radius);

    public record Constraint(string Name, float Distance);

    public record EdgeDistanceConstraint(string Name, Area Area, float Distance) : Constraint(Name, Distance);

    public record ClassDistanceConstraint(string Name, Class Class, float Distance) : Constraint(Name, Distance);

    public class TerrainData
    {
    }

    public class AnimalCollective
    {
    }

    public enum TerrainPickerRegionType
    {
    }

    public class TechLevelSet
    {
        public int PlayerAge;
    }

    public class ExternalObjectSet
    {
        public List<int> IDs = new List<int>();
    }

    // Def is the id of the ObjectDef that placed the unit, -1 for any other unit.
    public record Unit(int ID, string Proto, int Player, float X, float Z, int Def, Class Class);

    public record Army(int ID, int Player, string Name, List<int> Units);

    public class Trigger
    {
        public string Name;
        public bool Active;
        public bool Loop;
        public int Priority;
        public List<string> Conditions = new List<string>();
        public List<string> Effects = new List<string>();
    }

    public class ObjectDef
    {
        private static int s_LastID;

        public int mID = Interlocked.Increment(ref s_LastID);
        public string Name;
        public List<(string Proto, int Count)> Items = new List<(string, int)>();
        public List<Class> Classes = new List<Class>();
        public List<Constraint> Constraints = new List<Constraint>();
        public float MinDistance;
        public float MaxDistance;

        public ObjectDef(string name)
        {
            Name = name;
        }

        public void AddItem(string proto, int count, float clusterDistance)
        {
            Items.Add((proto, count));
        }

        public void AddToClass(Class cls)
        {
            Classes.Add(cls);
        }

        public void AddConstraint(Constraint constraint)
        {
            Constraints.Add(constraint);
        }

        public void SetMinDistance(float distance)
        {
            MinDistance = distance;
        }

        public void SetMaxDistance(float distance)
        {
            MaxDistance = distance;
        }

        public void PlaceInArea(int player, Area area, int count)
        {
            PlaceAtLoc(player, area.X, area.Z, count);
        }

        public void PlaceAtLoc(int player, float x, float z, int count)
        {
            for (int n = 0; n < count; n++)
            {
                foreach ((string proto, int nItemCount) in Items)
                {
                    for (int i = 0; i < nItemCount; i++)
                    {
                        RandomMap.Current.Place(proto, player, x, z, mID, Classes.FirstOrDefault());
                    }
                }
            }
        }

        public int GetUnitPlacedOfPlayer(int player)
        {
            Unit unit = RandomMap.Current.Units.FirstOrDefault(u => u.Def == mID && u.Player == player);
            return(unit == null ? -1 : unit.ID);
        }
    }

    public abstract class RandomMap
    {
        // The map being generated, on which ObjectDef places.
        [ThreadStatic]
        internal static RandomMap Current;

        // What the game hands in: map variables, and the civ of each human player.
        internal Dictionary<string, string> Variables = new Dictionary<string, string>();
        internal Dictionary<int, string> Civs = new Dictionary<int, string>();

        // What the script asked for.
        public string StatusText;
        public float Progress;
        public string Terrain;
        public bool SkipBeautify;
        public float SizeX;
        public float SizeZ;
        public Dictionary<string, string> Replacements = new Dictionary<string, string>();
        public List<Unit> Units = new List<Unit>();
        public List<(string Proto, float X, float Z)> ExternalObjects = new List<(string, float, float)>();
        public List<Army> Armies = new List<Army>();
        public List<Trigger> Triggers = new List<Trigger>();
        public Dictionary<string, int> QuestVars = new Dictionary<string, int>();

        protected RandomMap()
        {
            Current = this;
        }

        public abstract void Main();

        internal int Place(string proto, int player, float x, float z, int def, Class cls)
        {
            Units.Add(new Unit(Units.Count + 1, proto, player, x, z, def, cls));
            return(Units.Count);
        }

        public string VariableGet(string name, string defaultValue)
        {
            return(Variables.GetValueOrDefault(name, defaultValue));
        }

        public void SetStatusText(string text, float progress)
        {
            StatusText = text;
            Progress = progress;
        }

        public bool IsPlayerHuman(int player)
        {
            return(Civs.ContainsKey(player));
        }

        public string GetPlayerCiv(int player)
        {
            return(Civs.GetValueOrDefault(player, ""));
        }

        public void AddObjectReplacement(string from, string to)
        {
            Replacements[from] = to;
        }

        public void GetTerrain(string name)
        {
            Terrain = name;
        }

        public void SetSkipBeautify(bool skip)
        {
            SkipBeautify = skip;
        }

        // Reads the scenario: "size x z", "unit proto player x z" and "object proto x z" lines,
        // in meters; "#" starts a comment. A replaced unit loads as its replacement, "" drops it.
        public void InitializeFromScenario(string file)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                float[] numbers = words.Skip(1).Select(w => Single.TryParse(w, out float f) ? f : 0.0f).ToArray();
                if (words.Length == 3 && words[0] == "size")
                {
                    SizeX = numbers[0];
                    SizeZ = numbers[1];
                }
                else if (words.Length == 5 && words[0] == "unit")
                {
                    string proto = Replacements.GetValueOrDefault(words[1], words[1]);
                    if (proto != "")
                    {
                        Place(proto, (int)numbers[1], numbers[2], numbers[3], -1, null);
                    }
                }
                else if (words.Length == 4 && words[0] == "object")
                {
                    ExternalObjects.Add((words[1], numbers[1], numbers[2]));
                }
            }
        }

        public ExternalObjectSet PlaceExternalObjects(Class cls, int player)
        {
            ExternalObjectSet objSet = new ExternalObjectSet();
            foreach ((string proto, float x, float z) in ExternalObjects)
            {
                objSet.IDs.Add(Place(proto, player, x, z, -1, cls));
            }
            return(objSet);
        }

        public float XFractionToMeters(float fraction)
        {
            return(fraction * SizeX);
        }

        public float ZFractionToMeters(float fraction)
        {
            return(fraction * SizeZ);
        }

        public string GetTriggerLocationString(float x, float z)
        {
            return($"{x},{z}");
        }

        public int CreateArmy(int player, string name)
        {
            Armies.Add(new Army(Armies.Count + 1, player, name, new List<int>()));
            return(Armies.Count);
        }

        public void AddUnitsToArmy(int player, int army, int objectDefID)
        {
            Armies[army - 1].Units.AddRange(Units.Where(u => u.Def == objectDefID).Select(u => u.ID));
        }

        public void GetUnitPosition(int unit, out float x, out float z)
        {
            x = Units[unit - 1].X;
            z = Units[unit - 1].Z;
        }

        public int CreateTrigger(string name, bool active, bool runImmediately = false, bool loop = false, int priority = 0, bool option1 = false, bool option2 = false)
        {
            Triggers.Add(new Trigger { Name = name, Active = active, Loop = loop, Priority = priority });
            return(Triggers.Count - 1);
        }

        public void SetTriggerActive(bool active)
        {
            Triggers[^1].Active = active;
        }

        public void SetTriggerPriority(int priority)
        {
            Triggers[^1].Priority = priority;
        }

        public void TriggerCondition_Timer(float seconds)
        {
            Condition($"Timer({seconds})");
        }

        public void TriggerCondition_ArmyDistanceToPoint(int player, int army, string loc, string op, float dist)
        {
            Condition($"ArmyDistanceToPoint({player}, {army}, {loc}, {op}, {dist})");
        }

        public void TriggerCondition_PlayerUnitCount(int player, string proto, string op, int count)
        {
            Condition($"PlayerUnitCount({player}, {proto}, {op}, {count})");
        }

        public void TriggerCondition_QuestVarCheck(string name, string op, int value)
        {
            Condition($"QuestVarCheck({name}, {op}, {value})");
        }

        public void TriggerCondition_PlayerPopulation(int player, string op, int value)
        {
            Condition($"PlayerPopulation({player}, {op}, {value})");
        }

        public void TriggerEffect_ArmyMove(int player, int army, string loc, string run, int trigger = -1)
        {
            Effect($"ArmyMove({player}, {army}, {loc}, {run}, {trigger})");
        }

        public void TriggerEffect_ArmyDeploy(int player, int army, string proto, string loc, int count, string state)
        {
            Effect($"ArmyDeploy({player}, {army}, {proto}, {loc}, {count}, {state})");
        }

        public void TriggerEffect_FireEvent(int trigger)
        {
            Effect($"FireEvent({trigger})");
        }

        public void TriggerEffect_UnitCreate(int player, string proto, string loc)
        {
            Effect($"UnitCreate({player}, {proto}, {loc})");
        }

        public void TriggerEffect_SetTechStatus(int player, int tech, int status)
        {
            Effect($"SetTechStatus({player}, {tech}, {status})");
        }

        public void TriggerEffect_ModifyProtoUnit(int player, string proto, string field, float value)
        {
            Effect($"ModifyProtoUnit({player}, {proto}, {field}, {value})");
        }

        public void QuestVarSet(string name, int value)
        {
            QuestVars[name] = value;
        }

        public int QuestVarGet(string name)
        {
            return(QuestVars.GetValueOrDefault(name));
        }

        public void PlaceGrouping(int player, string name, string grouping, float x, float z, bool rotate, Class cls)
        {
            Place(grouping, player, x, z, -1, cls);
        }

        private void Condition(string condition)
        {
            Triggers[^1].Conditions.Add(condition);
        }

        private void Effect(string effect)
        {
            Triggers[^1].Effects.Add(effect);
        }
    }
}
