using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class portaldoor : MonoBehaviour
{
    public Transform anotherdoor;

    LineRenderer lr;
    //the number of times a laser has been reflected
    int reflecttime;
    //the layers a laser can interact with
    LayerMask mask=~(1<<9);

    //bool value to determine either an object is going through the portal or not
    bool iamtransmittingsth;

    //the crystal this portal is currently shooting at
    public GameObject crystal;

    void Start()
    {
        //get the lr in the middle portal
        lr=GetComponent<LineRenderer>();
    }
    void OnTriggerEnter(Collider col)
    {
        // Transport needs an objectstat that allows it, an idle portal and an active partner door.
        if(col.gameObject.GetComponent<objectstat>()&&!iamtransmittingsth&&anotherdoor.gameObject.activeSelf&&col.gameObject.GetComponent<objectstat>().transmittable)
        {
            //start porting as soon as something touch the portal
            StartCoroutine(portalingsomething(col.gameObject));
        }
    }

    IEnumerator portalingsomething(GameObject sth)
    {
        //declare that the portal is containing an object
        iamtransmittingsth=true;
        //store the current layer of it
        int tmplayer=sth.layer;
        Rigidbody tmprb=sth.GetComponent<Rigidbody>();
        // Speed is saved before the body goes kinematic, then reapplied along the exit door's
        // forward axis.
        float tmpvel=tmprb.velocity.magnitude;
        // Kinematic so MovePosition alone drives the object and physics can't push it
        // mid-transport.
        tmprb.isKinematic=true;
        //make second sth's layer into "portaldoor"
        //so the second sth is undetectable by the portal
        sth.layer=LayerMask.NameToLayer("portaldoor");
        //stop the player from moving
        bool takecontrol=false;
        //make the second object the child of the portal
        sth.transform.parent=transform;
        // Keeps the partner door's trigger from starting a second transport when the object
        // arrives there.
        sth.GetComponent<objectstat>().transmittable=false;
        if(sth.CompareTag("Player"))
        {
            // Control is taken, and later given back, only if input wasn't already blocked, so
            // another system's lock stays in place.
            if(!sth.GetComponent<getinput>().dontmove)
            {
                takecontrol=true;
                sth.GetComponent<getinput>().dontmove=true;
            }
            if(sth.GetComponent<objectstat>())
            {
                sth.GetComponent<objectstat>().portaling=true;
                sth.GetComponent<objectstat>().eattable=false;
            }
        }

        //collect the vertical distance between the portal and the stuff
        float tmpoffset=transform.position.y-sth.transform.position.y;

        //let the second object move to the portal
        float dist=Vector3.Distance(sth.transform.position,transform.position);
        // The target sits tmpoffset below the centre, so distance to the centre settles near
        // |tmpoffset|; 0.1 is the tolerance.
        while(dist>=Mathf.Abs(tmpoffset)+0.1f)
        {
            Vector3 tmpvec=new Vector3(transform.position.x,transform.position.y-tmpoffset,transform.position.z)-sth.transform.position;
            // Each fixed step closes 3×fixedDeltaTime of the gap, 6% at 0.02s, so the approach
            // slows as it nears.
            tmprb.MovePosition(sth.transform.position+tmpvec*Time.fixedDeltaTime*3f);
            yield return new WaitForFixedUpdate();
            dist=Vector3.Distance(sth.transform.position,transform.position);
        }        

        //move the second sth to the another portal and let it face the right side
        float tmprot=Vector3.SignedAngle(transform.forward,sth.transform.forward,Vector3.up);
        sth.transform.forward=anotherdoor.transform.forward;
        sth.transform.position=new Vector3(anotherdoor.transform.position.x,anotherdoor.transform.position.y-tmpoffset,anotherdoor.transform.position.z);
        sth.transform.forward=-anotherdoor.transform.forward;
        sth.transform.Rotate(new Vector3(0,tmprot,0));

        //let it move a little bit forward and update the destination
        Vector3 tmpdest=anotherdoor.transform.position+anotherdoor.transform.forward*1f-new Vector3(0,tmpoffset,0);

        //thow itself out
        dist=Vector3.Distance(sth.transform.position,tmpdest);
        while(dist>=0.1f)
        {
            // Recomputed every step so a moving exit door is still tracked, 1 unit in front of it.
            tmpdest=anotherdoor.transform.position+anotherdoor.transform.forward*1f-new Vector3(0,tmpoffset,0);
            Vector3 tmpvec=tmpdest-sth.transform.position;
            tmprb.MovePosition(sth.transform.position+tmpvec*Time.fixedDeltaTime*3f);
            yield return new WaitForFixedUpdate();
            dist=Vector3.Distance(sth.transform.position,tmpdest);
        }

        //set the controller back
        if(takecontrol)
        {
            sth.GetComponent<getinput>().dontmove=false;
            if(sth.GetComponent<objectstat>())
            {
                sth.GetComponent<objectstat>().portaling=false;
                sth.GetComponent<objectstat>().eattable=true;
            }
        }

        //set the layer back
        sth.layer=tmplayer;        
        //display that the portal is currently unbusy
        iamtransmittingsth=false;
        //unchild the object
        sth.transform.parent=null;
        sth.GetComponent<objectstat>().transmittable=true;
        //shoot the object forward with the same vel
        tmprb.isKinematic=false;
        tmprb.velocity=anotherdoor.transform.forward*tmpvel;

        yield return null;
    }
    //this is for laser
    public void laserin(Vector3 tmppos,Vector3 tmpdir,int tmpnum)
    {
        //see if the another portal's laser is on
        if(anotherdoor.gameObject.activeSelf)
        {
            //find a position in the another portal
            Vector3 tmphorizontalvec=transform.InverseTransformPoint(tmppos);
            // Mirrors x in local space because the beam enters one door and leaves the facing side
            // of the other.
            tmphorizontalvec=new Vector3(-tmphorizontalvec.x,tmphorizontalvec.y,tmphorizontalvec.z);
            tmppos=anotherdoor.TransformPoint(tmphorizontalvec);
            //get another portal
            portaldoor tmpportal=anotherdoor.GetComponent<portaldoor>();
            //set the reflect time to 1
            tmpportal.reflecttime=1;
            //change the first position of another portal
            tmpportal.lr.SetPosition(0,tmppos);
            //set the start and end width to 0.05
            tmpportal.lr.startWidth=0.05f;
            tmpportal.lr.endWidth=0.05f;
            //start the calculation
            tmpportal.lasercast(tmppos,anotherdoor.transform.forward,1);
        }
    }

    void lasercast(Vector3 tmppos,Vector3 tmpdir,int tmpnum)
    {
        //it's the number of lines that exist
        lr.positionCount=reflecttime+1;
        
        //if the raycast hit something
        RaycastHit tmphit;
        // tmpnum below 200 caps recursion; past it the beam falls to the 100-unit end below.
        if(Physics.Raycast(tmppos,tmpdir,out tmphit,100f,mask)&&tmpnum<200)
        {
            //put the position into the line at the reflect time index
            lr.SetPosition(reflecttime,tmphit.point);
            //if it hit a reflectable object, reflect the laser
            if(tmphit.collider.gameObject.GetComponent<objectstat>())
            {
                GameObject tmpgo=tmphit.collider.gameObject;
                if(tmpgo.GetComponent<objectstat>().reflectable)
                {
                    reflecttime++;
                    //recast the laser again with a new direction
                    lasercast(tmphit.point,Vector3.Reflect(tmpdir,tmpgo.transform.right),reflecttime);
                }
            }
            else if(tmphit.collider.gameObject.GetComponent<laseraccpeter>())
            {
                //determine that this crystal is hit by laser
                tmphit.collider.gameObject.GetComponent<laseraccpeter>().lasercastonme=true;
                // Keeps the last crystal hit; nothing here clears it.
                crystal=tmphit.collider.gameObject;
            }

        }
        //if there's nothing in the way, the beam ends 100 units along its way
        else
        {
            lr.SetPosition(reflecttime,tmppos+tmpdir*100);
        }
    }

    //turn off the laser
    public void disablelaser()
    {
        if(anotherdoor.gameObject.activeSelf)
        {
            // Zero width hides the beam while the LineRenderer keeps its positions.
            anotherdoor.gameObject.GetComponent<portaldoor>().lr.startWidth=0f;
            anotherdoor.gameObject.GetComponent<portaldoor>().lr.endWidth=0f;
        }
    }
}
