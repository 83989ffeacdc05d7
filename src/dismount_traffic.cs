/*
 * On dismount, disables every collider in deactivationBoxCollider and then enables every one in
 * activationBoxCollider; a collider listed in both ends up enabled.
 */
using UnityEngine;

public class dismount_traffic : MonoBehaviour {

   public BoxCollider[] deactivationBoxCollider;
   public BoxCollider[] activationBoxCollider;


   public void dismount()
   {
       if(deactivationBoxCollider != null)
       {

            foreach(BoxCollider my_bc in deactivationBoxCollider)
            {
                my_bc.enabled = false;
            }
       }

       if(activationBoxCollider != null)
       {
           foreach(BoxCollider my_bc in activationBoxCollider)
           {
               my_bc.enabled = true;
           }
       }

   }



}
