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

        public IReadOnlyDictionary<string, object> parameters => values;
        public IReadOnlyDictionary<AvatarIKGoal, Vector3> ikPositions => ikPositionValues;
        public Vector3 lookAtPosition { get; private set; }
        public float lookAtWeight { get; private set; }

        T Get<T>(string name) => values.TryGetValue(name, out var v) && v is T t ? t : default;

        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        /// <summary>
        /// The trigger stays true until ResetTrigger is called. Unity also clears a trigger on its
        /// own once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => values[name] = true;
        public void ResetTrigger(string name) => values[name] = false;

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPositionValues[goal] = goalPosition;
        /// <summary>
        /// IK rotations and IK or look-at weights are ignored in this stub, whereas Unity applies
        /// them to the avatar during the IK pass.
        /// </summary>
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPositionValues.TryGetValue(goal, out var v) ? v : Vector3.zero;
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
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = (Keyframe[])keys.Clone(); Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time)); }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    // This interpolates linearly and ignores inTangent and outTangent. Unity
                    // evaluates a curve segment from the keys' tangents.
                    return b.time > a.time ? Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / (b.time - a.time)) : b.value;
                }
            return keys[keys.Length - 1].value;
        }
    }
}
