/*
 * Loads the drama configuration from the Configs/dramas JSON text asset and answers lookups over
 * it. Init reads an optional self_defined map from names to value lists. Then, for each scene
 * config, it builds a default drama tagged scene_default plus the listed dramas, parsing step
 * arrays recursively and resolving $-prefixed targets through that scene's refs. Tag lookups and
 * animator controller names come from this data, so Init must run before any of them.
 * ShowDramaAnimDialog plays a blind transition, then opens the dialog type that matches the
 * drama's scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// DramaCount is set after loading to the number of parsed dramas, defaults included.
/// </summary>
public class DramaListVO {
    public int DramaCount;
    public List<DramaVO> Dramas;
}

public static class DramaManager {

    private static DramaListVO dramaListVO;
    /// <summary>
    /// Maps a step name to the values that share one controller asset; see
    /// GetAnimControllerAssetName.
    /// </summary>
    private static Dictionary<string, List<string>> selfDefinedDict = new Dictionary<string, List<string>>();

    public static void Init() {
        var textAsset = Resources.Load<TextAsset>("Configs/dramas");
        var rootNode = JSON.Parse(textAsset.text);
        // Reassigned, so a second Init replaces earlier entries and does not merge with them.
        selfDefinedDict = new Dictionary<string, List<string>>();
        if (rootNode["self_defined"] != null) {
            foreach (var item in rootNode["self_defined"].AsObject) {
                var pair = (KeyValuePair<string, JSONNode>)item;
                List<string> values = new List<string>();
                foreach (var v in pair.Value.AsArray) {
                    var nodev = (JSONNode)v;
                    values.Add(nodev.Value);
                }
                selfDefinedDict[pair.Key] = values;
            }
        }
        dramaListVO = new DramaListVO();
        dramaListVO.Dramas = new List<DramaVO>();
        // Cleared and refilled for each scene, so the parseSteps closure resolves $ names against
        // the scene being parsed.
        Dictionary<string, string> refsDict = new Dictionary<string, string>();
        string sceneName = null;
        // Declared as null first so the lambda can call itself for nested next arrays.
        Func<JSONNode, string, List<DramaStepVO>> parseSteps = null;
        parseSteps = (stepsJson, dramaTag) => {
            List<DramaStepVO> stepVoList = new List<DramaStepVO>();
            foreach (var stepValue in stepsJson.AsArray) {
                JSONNode item = (JSONNode)stepValue;
                // A step with a next array becomes a DramaStepSetVO whose NextDramas holds the
                // recursively parsed children; other steps become a plain DramaStepVO with the
                // same fields.
                if (item["next"] != null) {
                    var stepVo = new DramaStepSetVO();
                    stepVo.DramaTag = dramaTag;
                    stepVo.Name = item["target"].Value;
                    // E.g. target "$door" sets Name to "door" and Target to refs["door"]; a name
                    // missing from refs throws KeyNotFoundException.
                    if (stepVo.Name.StartsWith("$")) {
                        stepVo.Name = stepVo.Name.Substring(1);
                        stepVo.Target = refsDict[stepVo.Name];
                    }
                    else {
                        stepVo.Target = stepVo.Name;
                    }
                    if (item["value"] != null) {
                        stepVo.Value = item["value"].Value;
                    }
                    // Missing animated or trigger_complete keys give false, and a missing value or
                    // skip_to leaves the field null.
                    stepVo.Animated = item["animated"] != null && item["animated"].AsBool;
                    stepVo.TriggerComplete = (item["trigger_complete"] != null && item["trigger_complete"].AsBool);
                    if (item["skip_to"] != null) {
                        stepVo.SkipTo = item["skip_to"].Value;
                    }
                    stepVo.NextDramas = parseSteps(item["next"], dramaTag).ToArray();
                    stepVoList.Add(stepVo);
                }
                else {
                    var stepVo = new DramaStepVO();
                    stepVo.DramaTag = dramaTag;
                    stepVo.Name = item["target"].Value;
                    if (stepVo.Name.StartsWith("$")) {
                        stepVo.Name = stepVo.Name.Substring(1);
                        stepVo.Target = refsDict[stepVo.Name];
                    }
                    else {
                        stepVo.Target = stepVo.Name;
                    }
                    if (item["value"] != null) {
                        stepVo.Value = item["value"].Value;
                    }
                    stepVo.Animated = item["animated"] != null && item["animated"].AsBool;
                    stepVo.TriggerComplete = (item["trigger_complete"] != null && item["trigger_complete"].AsBool);
                    if (item["skip_to"] != null) {
                        stepVo.SkipTo = item["skip_to"].Value;
                    }
                    stepVoList.Add(stepVo);
                }
            }
            return stepVoList;
        };

        foreach (var configValue in rootNode["configs"].AsArray) {
            var configNode = (JSONNode)configValue;
            sceneName = configNode["scene"].Value;

            refsDict.Clear();
            if (configNode["refs"] != null) {
                foreach (var item in configNode["refs"].AsObject) {
                    var pair = (KeyValuePair<string, JSONNode>)item;
                    refsDict[pair.Key] = pair.Value;
                }
            }
            var defaultNode = configNode["default"];
            var defaultDrama = new DramaVO();
            defaultDrama.Scene = sceneName;
            // The default tag uses the same scene_default format that GetDefaultDramaVo rebuilds,
            // e.g. prison_default.
            defaultDrama.Tag = string.Format("{0}_{1}", sceneName, "default");
            defaultDrama.ShouldReset = false;
            defaultDrama.Steps = parseSteps(defaultNode, defaultDrama.Tag).ToArray();
            dramaListVO.Dramas.Add(defaultDrama);

            foreach (var dramaValue in configNode["dramas"].AsArray) {
                var dramaNode = (JSONNode)dramaValue;
                var dramaVo = new DramaVO();
                dramaVo.Scene = sceneName;
                dramaVo.Tag = dramaNode["tag"].Value;
                // reset defaults to true when absent, so listed dramas apply the default steps in
                // DramaDialog.Initialize unless reset is false.
                dramaVo.ShouldReset = (dramaNode["reset"] == null || dramaNode["reset"].AsBool);
                dramaVo.Steps = parseSteps(dramaNode["steps"], dramaVo.Tag).ToArray();
                dramaListVO.Dramas.Add(dramaVo);
            }
        }
        dramaListVO.DramaCount = dramaListVO.Dramas.Count;
    }

    public static string GetAnimControllerAssetName(DramaStepVO stepVo) {
        // Example: if self_defined maps door to [open], a door step with value open loads
        // AnimationControllers/door; any other value in drama t loads AnimationControllers/door_t.
        if (selfDefinedDict.ContainsKey(stepVo.Name) && selfDefinedDict[stepVo.Name].Contains(stepVo.Value)) {
            return string.Format("AnimationControllers/{0}", stepVo.Name);
        }
        else {
            return string.Format("AnimationControllers/{0}_{1}", stepVo.Name, stepVo.DramaTag);
        }
    }

    public static DramaVO GetDramaVoByTag(string dramaTag) {
        // Returns the first drama with this tag, or null when there is none.
        return dramaListVO.Dramas.Find(x => x.Tag == dramaTag);
    }

    public static DramaVO GetDefaultDramaVo(string sceneName) {
        var dramaTag = string.Format("{0}_{1}", sceneName, "default");
        return DramaManager.GetDramaVoByTag(dramaTag);
    }

    public static void ShowDramaAnimDialog(DramaContext context, Action callback = null) {
        var transitionPrefab = Resources.Load<TransitionBase>(string.Format("Transitions/{0}", TransitionType.Blind.ToString()));
        // Each call creates its own transition, which destroys its game object once the exit
        // finishes.
        var transition = UnityEngine.Object.Instantiate(transitionPrefab);
        transition.Initialize();
        transition.OnEnter();
        transition.OnEnterDidFinish = (type) => {
            // The callback is cleared after it runs, so it fires at most once.
            if (null != callback) {
                callback();
                callback = null;
            }
            transition.OnExit();
            // An unlisted scene opens no dialog, though the transition still exits.
            switch (context.CurrentDrama.Scene) {
                case "prison":
                    DialogManager.ShowDialog(DialogType.PrisonAnimDialog, context);
                    break;
                case "outdoor":
                    DialogManager.ShowDialog(DialogType.OutDoorAnimDialog, context);
                    break;
                case "opendoor":
                    DialogManager.ShowDialog(DialogType.OpenDoorAnimDialog, context);
                    break;
                case "burrow":
                    DialogManager.ShowDialog(DialogType.BurrowAnimDialog, context);
                    break;
                case "escape":
                    DialogManager.ShowDialog(DialogType.EscapeSuccessDialog, context);
                    break;
            }
        };
        transition.OnExitDidFinish = (type) => {
            UnityEngine.Object.Destroy(transition.gameObject);
            transition = null;
        };
    }
}
