/*
 * Builds weapon-trail effects on a character's skeleton for each motion and plays them on demand.
 * Setup instantiates the trail prefab under the bone each sword-trail entry names, spans it
 * between that bone's Base and Tip children and stores it hidden under the motion's id. Show later
 * finds a motion's trails and runs one coroutine per trail that switches it on and off at frame
 * times converted through the animator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Xft;

namespace MultiplayBattle
{
    public class AfBattleCharacterTrailController : MonoBehaviour
    {
        #region Private Movie Varialbes
		Animator	_animator;

        /// <summary>
        /// Maps a motion id to the trails created for it, in creation order; entries whose bone or
        /// Base/Tip children are missing are skipped, so a list can be shorter than the motion's
        /// swordTrails.
        /// </summary>
        Dictionary<int, List<XWeaponTrail>>     _trails = new Dictionary<int, List<XWeaponTrail>>();
        #endregion

        #region Function
        public void Setup(List<MotionInfo> motions, GameObject model, Animator animator)
        {
			_animator = animator;

            for(int i = 0 ; i < motions.Count ; ++i)
            {
                List<MotionInfo.SwordTrail> swordTrails = motions[i].swordTrails;
                for (int j = 0; j < swordTrails.Count; ++j)
                {
                    MotionInfo.SwordTrail swordTrail = swordTrails[j];

                    Transform attachPosition = GetAttachPosition(model.transform, swordTrail.pos);
                    if (attachPosition == null)
                        continue;

                    // Both markers must exist under the bone; a trail missing either is not
                    // created.
                    Transform posB = AfUtility.RecursiveFindChild(attachPosition, "Base");
                    Transform posE = AfUtility.RecursiveFindChild(attachPosition, "Tip");
                    if (posB == null || posE == null)
                        continue;

                    AfBattleResourceData data = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleResourceData>();

                    GameObject obj = Instantiate(data.swordTrail, Vector3.zero, Quaternion.identity) as GameObject;
                    obj.transform.parent = attachPosition;

                    XWeaponTrail xWeaponTrail = obj.GetComponent<XWeaponTrail>();
                    // The trail's start and end points take the world positions of Base and Tip,
                    // read after parenting.
                    xWeaponTrail.PointStart.position = posB.position;
                    xWeaponTrail.PointEnd.position = posE.position;
                    xWeaponTrail.MyColor = swordTrail.color;
                    // Starts hidden; only Show's coroutines turn it on.
                    xWeaponTrail.Deactivate();


                    List<XWeaponTrail> trails = null;
                    // Motions sharing an id append to the same list.
                    if(!_trails.TryGetValue(motions[i].id,out trails))
                    {
                        trails = new List<XWeaponTrail>();
                        _trails.Add(motions[i].id, trails);
                    }
                    trails.Add(xWeaponTrail);
                }
            }
        }

        /// <summary>
        /// Finds the skeleton root named Bip01, falling back to Bip001, and builds bone names from
        /// that prefix, e.g. "Bip001 R Hand". Leg positions map to thigh bones; a position with no
        /// case returns null, which Setup skips.
        /// </summary>
        private Transform GetAttachPosition(Transform root, SwordTrailPos pos)
        {
            string name = "Bip01";
            Transform root01 = AfUtility.RecursiveFindChild(root, name);
            if(root01 == null)
            {
                name = "Bip001";
                root01 = AfUtility.RecursiveFindChild(root, name);
            }

            Transform ret = null;
            switch (pos)
            {
                case SwordTrailPos.Head:
                    ret = AfUtility.RecursiveFindChild(root01, name + " Head");
                    break;
                case SwordTrailPos.RHand:
                    ret = AfUtility.RecursiveFindChild(root01, name + " R Hand");
                    break;
                case SwordTrailPos.LHand:
                    ret = AfUtility.RecursiveFindChild(root01, name + " L Hand");
                    break;
                case SwordTrailPos.RLeg:
                    ret = AfUtility.RecursiveFindChild(root01, name + " R Thigh");
                    break;
                case SwordTrailPos.LLeg:
                    ret = AfUtility.RecursiveFindChild(root01, name + " L Thigh");
                    break;
                case SwordTrailPos.Tail:
                    ret = AfUtility.RecursiveFindChild(root01, name + " Tail");
                    break;
            }

            return ret;
        }

        /// <summary>
        /// A motion with no stored trails does nothing; each stored trail is paired with the
        /// swordTrails entry at the same index.
        /// </summary>
        public void Show(MotionInfo motion)
        {
            List<XWeaponTrail> trails = null;
            if(_trails.TryGetValue(motion.id,out trails))
            {
                for(int i = 0 ; i < trails.Count ; ++i )
                {
                    XWeaponTrail trail = trails[i];
                    MotionInfo.SwordTrail swordTrail = motion.swordTrails[i];
                    StartCoroutine(ActivateTrail(trail, swordTrail));
                }
            }
        }

        /// <summary>
        /// Both frames are the motion's own: each wait is counted from the motion's current time, so
        /// the trail shows from startFrame to endFrame.
        /// </summary>
        IEnumerator ActivateTrail(XWeaponTrail trail,MotionInfo.SwordTrail info)
        {
            // With startFrame 0 the trail activates at once, in the same frame as Show.
            if(info.startFrame > 0)
            {
                yield return new WaitForSeconds(AfUtility.ConvertFrameToAnimationTime(_animator, info.startFrame));
            }

            trail.Activate();

            // This wait begins at activation, so the trail stays lit for the time endFrame
            // converts to.
            yield return new WaitForSeconds(AfUtility.ConvertFrameToAnimationTime(_animator, info.endFrame));

            trail.Deactivate();
        }
        #endregion
    }
}
