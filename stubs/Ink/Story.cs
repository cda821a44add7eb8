// Stand-in for the Ink runtime (Ink.Runtime.Story, StoryState, VariablesState, Choice, Object): plays
// the small JSON story format of src/Ink/ described in shared/DESIGN.md, not inklecate's output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Ink { }

namespace Ink.Runtime
{
    /// <summary>The runtime's base object; the game only names it in a using alias.</summary>
    public class Object { }

    /// <summary>One of the choices at the end of a knot.</summary>
    public class Choice
    {
        public string text { get; internal set; }
        public int index { get; internal set; }
        /// <summary>"knot.c-N": the knot and the choice's place in it.</summary>
        public string sourcePath { get; internal set; }
        internal string target;
    }

    /// <summary>A knot step: a text line, a "set", a "divert" or a "choice".</summary>
    internal class Step
    {
        public string Text, Divert, Choice, To;
        public List<string> Tags;
        public Dictionary<string, object> Set;
    }

    public class Story
    {
        public delegate void VariableObserver(string variableName, object newValue);

        internal readonly Dictionary<string, List<Step>> knots = new Dictionary<string, List<Step>>();
        internal readonly Dictionary<string, object> declared = new Dictionary<string, object>();
        readonly Dictionary<string, Dictionary<string, object>> functions = new Dictionary<string, Dictionary<string, object>>();
        readonly Dictionary<string, VariableObserver> observers = new Dictionary<string, VariableObserver>();

        public StoryState state { get; }
        public VariablesState variablesState { get; }
        public List<string> currentTags { get; private set; } = new List<string>();

        public Story(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) {
                JsonElement root = doc.RootElement;
                if (root.TryGetProperty("variables", out JsonElement vars))
                    foreach (JsonProperty v in vars.EnumerateObject()) declared[v.Name] = Read(v.Value);
                if (root.TryGetProperty("functions", out JsonElement fns))
                    foreach (JsonProperty f in fns.EnumerateObject()) {
                        var table = new Dictionary<string, object>();
                        foreach (JsonProperty e in f.Value.EnumerateObject()) table[e.Name] = Read(e.Value);
                        functions[f.Name] = table;
                    }
                foreach (JsonProperty k in root.GetProperty("knots").EnumerateObject()) knots[k.Name] = ParseSteps(k.Value);
            }
            state = new StoryState(this);
            variablesState = new VariablesState(this);
        }

        static List<Step> ParseSteps(JsonElement list)
        {
            var steps = new List<Step>();
            foreach (JsonElement e in list.EnumerateArray()) {
                var step = new Step();
                if (e.ValueKind == JsonValueKind.String) {
                    string[] parts = e.GetString().Split('#');
                    step.Text = parts[0].Trim();
                    step.Tags = new List<string>();
                    for (int i = 1; i < parts.Length; i++) step.Tags.Add(parts[i].Trim());
                } else if (e.TryGetProperty("set", out JsonElement set)) {
                    step.Set = new Dictionary<string, object>();
                    foreach (JsonProperty v in set.EnumerateObject()) step.Set[v.Name] = Read(v.Value);
                } else if (e.TryGetProperty("divert", out JsonElement divert)) {
                    step.Divert = divert.GetString();
                } else {
                    step.Choice = e.GetProperty("choice").GetString();
                    step.To = e.GetProperty("to").GetString();
                }
                steps.Add(step);
            }
            return steps;
        }

        /// <summary>Numbers are ints (or floats), strings stay strings, arrays are lists, booleans 1/0.</summary>
        internal static object Read(JsonElement e)
        {
            switch (e.ValueKind) {
                case JsonValueKind.Number: return e.TryGetInt32(out int i) ? i : (object)e.GetSingle();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return 1;
                case JsonValueKind.False: return 0;
                case JsonValueKind.Array:
                    var names = new List<string>();
                    foreach (JsonElement n in e.EnumerateArray()) names.Add(n.GetString());
                    return new InkList(names);
                default: throw new InvalidDataException("Unsupported story value: " + e.GetRawText());
            }
        }

        List<Step> Steps { get { return knots[state.knot]; } }
        Step Current { get { return state.index < Steps.Count ? Steps[state.index] : null; } }

        /// <summary>True while a line, a set or a divert comes before the knot's choices or end.</summary>
        public bool canContinue { get { return Current != null && Current.Choice == null; } }

        /// <summary>
        /// Runs the sets and diverts up to the next text line, returns that line, then runs the
        /// sets and diverts after it up to the next line or the choices.
        /// </summary>
        public string Continue()
        {
            if (!canContinue) throw new InvalidOperationException("The story cannot continue: it is at its choices or its end.");
            currentTags = new List<string>();
            string text = string.Empty;
            RunSteps();
            if (Current != null && Current.Text != null) {
                text = Current.Text;
                currentTags = Current.Tags;
                state.index++;
                RunSteps();
            }
            return text + "\n";
        }

        void RunSteps()
        {
            for (Step s = Current; s != null && s.Text == null && s.Choice == null; s = Current) {
                if (s.Divert != null) {
                    state.Enter(s.Divert);
                } else {
                    state.index++;
                    foreach (var v in s.Set) SetVariable(v.Key, v.Value);
                }
            }
        }

        /// <summary>The knot's choices once its lines are all read; none at a knot without choices.</summary>
        public List<Choice> currentChoices
        {
            get {
                var choices = new List<Choice>();
                if (canContinue) return choices;
                foreach (Step s in Steps)
                    if (s.Choice != null)
                        choices.Add(new Choice { text = s.Choice, index = choices.Count, sourcePath = state.knot + ".c-" + choices.Count, target = s.To });
                return choices;
            }
        }

        public void ChooseChoiceIndex(int choiceIdx)
        {
            state.Enter(currentChoices[choiceIdx].target);
        }

        public void ChoosePathString(string path)
        {
            // Only whole knot names are accepted here, so a dotted path such as knot.stitch throws
            // in this stub, while the Ink runtime takes it.
            if (!knots.ContainsKey(path)) throw new ArgumentException("No knot named " + path);
            state.Enter(path);
        }

        public void ObserveVariable(string variableName, VariableObserver observer)
        {
            if (!declared.ContainsKey(variableName)) throw new ArgumentException("Cannot observe undeclared variable " + variableName);
            observers.TryGetValue(variableName, out VariableObserver old);
            observers[variableName] = old + observer;
        }

        /// <summary>Stores the value (a bool as 1/0) and calls the variable's observers.</summary>
        internal void SetVariable(string name, object value)
        {
            if (!declared.ContainsKey(name)) throw new ArgumentException("Cannot set undeclared variable " + name);
            if (value is bool b) value = b ? 1 : 0;
            state.variables[name] = value;
            if (observers.TryGetValue(name, out VariableObserver observer)) observer(name, value);
        }

        /// <summary>Looks the first argument up in the function's table; "" when it is not there.</summary>
        public object EvaluateFunction(string functionName, params object[] arguments)
        {
            // Arguments after the first are ignored, and no ink code runs. The Ink runtime passes
            // all the arguments to the ink function and returns what that function evaluates to.
            return functions[functionName].TryGetValue(arguments[0].ToString(), out object result) ? result : string.Empty;
        }
    }

    /// <summary>The story's variables by name; reading an undeclared name gives null.</summary>
    public class VariablesState
    {
        readonly Story _story;
        internal VariablesState(Story story) { _story = story; }

        public object this[string variableName]
        {
            get { return _story.state.variables.TryGetValue(variableName, out object v) ? v : null; }
            set { _story.SetVariable(variableName, value); }
        }
    }

    /// <summary>Position, variables and visit counts; saved and loaded as JSON (no observers fire).</summary>
    public class StoryState
    {
        readonly Story _story;
        internal string knot;
        internal int index;
        internal Dictionary<string, object> variables;
        internal Dictionary<string, int> visits = new Dictionary<string, int>();

        internal StoryState(Story story)
        {
            _story = story;
            variables = new Dictionary<string, object>(story.declared);
            foreach (string first in story.knots.Keys) { Enter(first); break; }
        }

        internal void Enter(string knotName)
        {
            knot = knotName;
            index = 0;
            visits[knotName] = VisitCountAtPathString(knotName) + 1;
        }

        public int VisitCountAtPathString(string pathString)
        {
            return visits.TryGetValue(pathString, out int n) ? n : 0;
        }

        public string ToJson()
        {
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream)) {
                w.WriteStartObject();
                w.WriteString("knot", knot);
                w.WriteNumber("index", index);
                w.WriteStartObject("variables");
                foreach (var v in variables) {
                    w.WritePropertyName(v.Key);
                    if (v.Value is int i) w.WriteNumberValue(i);
                    else if (v.Value is float f) w.WriteNumberValue(f);
                    else if (v.Value is InkList list) {
                        w.WriteStartArray();
                        foreach (string name in list.names) w.WriteStringValue(name);
                        w.WriteEndArray();
                    } else w.WriteStringValue(v.Value?.ToString());
                }
                w.WriteEndObject();
                w.WriteStartObject("visits");
                foreach (var v in visits) w.WriteNumber(v.Key, v.Value);
                w.WriteEndObject();
                w.WriteEndObject();
            }
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>Throws on JSON that is not a saved state of this story.</summary>
        public void LoadJson(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) {
                JsonElement root = doc.RootElement;
                string savedKnot = root.GetProperty("knot").GetString();
                if (!_story.knots.ContainsKey(savedKnot)) throw new InvalidDataException("Saved state names a missing knot: " + savedKnot);
                var savedVariables = new Dictionary<string, object>(_story.declared);
                foreach (JsonProperty v in root.GetProperty("variables").EnumerateObject())
                    if (savedVariables.ContainsKey(v.Name)) savedVariables[v.Name] = Story.Read(v.Value);
                var savedVisits = new Dictionary<string, int>();
                foreach (JsonProperty v in root.GetProperty("visits").EnumerateObject()) savedVisits[v.Name] = v.Value.GetInt32();
                knot = savedKnot;
                index = root.GetProperty("index").GetInt32();
                variables = savedVariables;
                visits = savedVisits;
            }
        }
    }
}
