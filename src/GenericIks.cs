using UnityEngine;

/// <summary>
/// Pins hands, feet and head to assigned target transforms on every IK pass. Any target left
/// unassigned is skipped and keeps its animated pose.
/// </summary>
public class GenericIks : MonoBehaviour{
    public Animator animator;
    public Transform leftHandIK;
    public Transform rightHandIK;
    public Transform leftFootIK;
    public Transform rightFootIK;
    public Transform HEAD_IK;
    public bool MAINPLAYER;
    public bool doNow = true;

    // Use this for initialization
    void Start () {
        
	}

    public void setAnim(Animator anim1)
    {
        animator = anim1;
    }

    void changePlayer()
    {
       
    }

    // Update is called once per frame
    void Update () {
        
    }

    //a callback for calculating IK
    public void OnAnimatorIK(int layerIndex){
        // Clearing doNow leaves the weights untouched this pass. The animator resets IK goals each
        // pass, so the limbs return to plain animation.
        if (doNow)
        {
            //if the IK is active, set the position and rotation directly to the goal. 
            if (HEAD_IK)
            {
                // The look-at weight of 1 gives full head turn, with the default body, head and
                // eye weights.
                animator.SetLookAtWeight(1);
                animator.SetLookAtPosition(HEAD_IK.position);
            }

            
            if (leftHandIK){
                // Set the left hand target position and rotation, if one has been assigned
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
                animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandIK.position);
                animator.SetIKRotation(AvatarIKGoal.LeftHand, leftHandIK.rotation);        
            }
           
           if (rightHandIK)
           {
                // Set the right hand target position and rotation, if one has been assigned
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
                animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandIK.position);
                animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandIK.rotation);
            }

            if (leftFootIK)
            {
                // Set the left foot target position and rotation, if one has been assigned
                animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1);
                animator.SetIKPosition(AvatarIKGoal.LeftFoot, leftFootIK.position);
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, leftFootIK.rotation);
            }
            if (rightFootIK)
            {
                // Set the right foot target position and rotation, if one has been assigned
                animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1);
                animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1);
                animator.SetIKPosition(AvatarIKGoal.RightFoot, rightFootIK.position);
                animator.SetIKRotation(AvatarIKGoal.RightFoot, rightFootIK.rotation);
            }
        }

     
        
    }      
}
