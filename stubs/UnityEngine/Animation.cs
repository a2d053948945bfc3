// Stand-in of the Unity engine's animation: an Animator that keeps its parameters and IK goals (no
// clips are played), and AnimationCurve evaluated linearly between its keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<AvatarIKGoal, Vector3> ikPositionValues = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, Quaternion> ikRotationValues = new Dictionary<AvatarIKGoal, Quaternion>();
        readonly Dictionary<AvatarIKGoal, float> ikPositionWeightValues = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKGoal, float> ikRotationWeightValues = new Dictionary<AvatarIKGoal, float>();

        public float speed = 1f;
        public bool applyRootMotion;

        public IReadOnlyDictionary<string, object> parameters => values;
        public IReadOnlyDictionary<AvatarIKGoal, Vector3> ikPositions => ikPositionValues;
        public IReadOnlyDictionary<AvatarIKGoal, Quaternion> ikRotations => ikRotationValues;
        public IReadOnlyDictionary<AvatarIKGoal, float> ikPositionWeights => ikPositionWeightValues;
        public IReadOnlyDictionary<AvatarIKGoal, float> ikRotationWeights => ikRotationWeightValues;
        public Vector3 lookAtPosition { get; private set; }
        public float lookAtWeight { get; private set; }

        T Get<T>(string name) => values.TryGetValue(name, out var v) && v is T t ? t : default;

        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetInteger(string name, int value) => values[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void SetTrigger(string name) => values[name] = true;
        public void ResetTrigger(string name) => values[name] = false;

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPositionValues[goal] = goalPosition;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => ikRotationValues[goal] = goalRotation;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ikPositionWeightValues[goal] = value;
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => ikRotationWeightValues[goal] = value;
        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPositionValues.TryGetValue(goal, out var v) ? v : Vector3.zero;
        public Quaternion GetIKRotation(AvatarIKGoal goal) => ikRotationValues.TryGetValue(goal, out var v) ? v : Quaternion.identity;
        public float GetIKPositionWeight(AvatarIKGoal goal) => ikPositionWeightValues.TryGetValue(goal, out var v) ? v : 0f;
        public float GetIKRotationWeight(AvatarIKGoal goal) => ikRotationWeightValues.TryGetValue(goal, out var v) ? v : 0f;
        public void SetLookAtWeight(float weight) => lookAtWeight = weight;
        public void SetLookAtPosition(Vector3 lookAtPosition) => this.lookAtPosition = lookAtPosition;
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = (Keyframe[])keys.Clone(); Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time)); }

        public int length => keys.Length;

        public int AddKey(float time, float value)
        {
            var list = new List<Keyframe>(keys) { new Keyframe(time, value) };
            list.Sort((a, b) => a.time.CompareTo(b.time));
            keys = list.ToArray();
            return Array.FindIndex(keys, k => k.time == time);
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time > a.time ? Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / (b.time - a.time)) : b.value;
                }
            return keys[keys.Length - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
    }
}
