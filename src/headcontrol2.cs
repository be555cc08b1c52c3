using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Same logic as headcontrol0, but active when headcontrol.IsActive is 2, with beard clones named
/// "clone2".
/// </summary>
public class headcontrol2: MonoBehaviour
{
    public bool grab;
    public Vector3 lastmousepos;
    public Transform head;
    public float headrotate;
    public float headappear;
    public AnimationCurve headbounce;
    public int nbhair;
    public bool pressed = false;
    public float timer = 0;
    private float timecompteur = 10;
    public GUIText compteur;
    public GUIText score;
    private int nbscore = 0;
    public GUIText info;
    private bool gameover;
    public static int position = 1; // position du bonhomme
    public static bool isSpray; //variable boolean pour savoir si le spray est actif ou non
    public GameObject barbe; // objet de la barbe
    private int nbclones = 0; // variable qui comptent le nombre de clone au total
    private int idclone = 0; //variable utilise pour nommer les clones de facon unique
    public List<GameObject> liste = new List<GameObject>();
    public float TimerScissorLimit = 1000;
    private Vector3 startposition; // position initiale du bonhomme
    void Start()
    {
        nbhair = head.childCount;
        startposition = head.position;
        info.text = string.Empty;
    }

    void OnMouseDown()
    {
        pressed = true;
        timer = timer + Time.deltaTime;
    }

    void Update()
    {
       
        // Every branch below, including the game-over text, runs only while this head is the
        // active one.
        if (headcontrol.IsActive == 2)
        {
            if (timecompteur <= 0)
            {
                gameover = true;
                compteur.text = "Trop tard !";
                info.text = "Game Over";
                score.text = "Votre score est : " + nbscore;
            }
            if (!gameover)
            {
                score.text = nbscore.ToString();
                timecompteur = timecompteur - Time.deltaTime;
                compteur.text = timecompteur.ToString();
               
            }
            //animate head
            headappear = Mathf.Min(1, headappear + Time.deltaTime);
            // X and Z grow by the curve value while Y shrinks by it, so a curve value of 0.2 gives
            // a scale of (1.2, 0.8, 1.2).
            head.localScale = new Vector3(1 + headbounce.Evaluate(headappear), 1 - headbounce.Evaluate(headappear), 1 + headbounce.Evaluate(headappear));

            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            head.RotateAround(head.position, Vector3.up, headrotate);
            // Each frame keeps nine tenths of the spin, so a spin of 10 degrees becomes 9, then
            // 8.1, and fades out.
            headrotate = headrotate - headrotate / 10;

            RaycastHit hit;

            if (nbhair <= 0 && !gameover) //condition pour la fin du Game
             {
                head.rigidbody.isKinematic = false;
                head.rigidbody.AddForce(new Vector3(-20, 0, 0)); //explosion de la boule chauve
                var pos = head.transform.position;
                if (pos.x < -4) //si derriere le mec
                {
                    // The remaining whole seconds are added, so 6.7 seconds left gives 6 points.
                    nbscore = nbscore + (int)timecompteur; //on donne notre score
                    for (int i = 0; i < nbclones; i++) 
                    {
                      var foundobject = GameObject.Find("clone2" + i); // Je cherche chacune de mes barbes
                      if (foundobject) 
                      {
                        Destroy(foundobject); //je les delete
                      }
                    }
                    // Each child counted here adds one hair back; the beards destroyed above were
                    // already taken off the count when they were cut.
                    for (int i = 0; i < head.childCount; i++)
                    {
                        head.transform.position = startposition; // je remets le bonhomme a sa position initiale
                        head.GetChild(i).renderer.enabled = true;
                        head.GetChild(i).collider.enabled = true;
                        head.GetChild(i).collider.transform.localScale = Vector3.one; // je reactive les collider
                        nbhair++; //respawn des cheveux
                    }
                    nbclones = 0; // nombre de clone a nouveau a 0
                    idclone = 0; // on remet a 0 le compteur d'id pour les barbes
                    head.rigidbody.isKinematic = true;
                    headappear = 0;
                    timecompteur = 10; //Timer du compteur a 10
                }

            }

            if (!grab && !gameover)
            {
                if (Physics.Raycast(ray, out hit, 100) )
                {
                    // A short click cuts on release, and a hold past TimerScissorLimit cuts on
                    // every frame while the button stays down.
                    if ((Input.GetMouseButtonUp(0) && timer < TimerScissorLimit) || (Input.GetMouseButton(0) && timer >= TimerScissorLimit))
                    {
                        info.text = string.Empty;
                        bool ScissorCut = false;
                        if (Input.GetMouseButtonUp(0) && timer < TimerScissorLimit)
                        {
                            ScissorCut = true;
                        }

                        if (hit.collider.tag == "hair")
                        {

                            if (ScissorCut && !isSpray)
                            {
                                hit.collider.transform.localScale -= new Vector3(0.3f, 0.3f, 0.3f);
                            }
                            if (!ScissorCut && !isSpray)
                            {
                                // Holding shrinks the hair by 2 units a second, so a hair at scale
                                // 1 goes below 0.5 after about a quarter of a second.
                                hit.collider.transform.localScale -= new Vector3(2, 2, 2) * Time.deltaTime;
                            }
                            



                            var size = hit.collider.transform.localScale;
                            // Only z is checked, which is safe because every cut shrinks all three
                            // axes by the same amount.
                            if (size.z < 0.5)
                            {
                                hit.collider.renderer.enabled = false;
                                hit.collider.enabled = false;
                                nbhair--;


                            }
                        }
                        if (hit.collider.tag == "head")
                        {
                          if (isSpray)
                          {
                            GameObject clone = (GameObject)Instantiate(barbe, hit.point, transform.rotation); //j'instancie mon clone
                            // The name must match the "clone2" prefix searched at reset, and
                            // idclone keeps each name different.
                            clone.name = "clone2" + idclone;
                            idclone++;
                            liste.Add(clone);
                            nbhair++;
                            nbclones++;
                            //je rajoute un cheveu dans le compteur
                            //je rajoute un clone dans le compteur et je le donne un id pour le delete a la fin
                        }
                          else
                          {
                            info.text = "Aie !";
                            // A click on the bare scalp without the spray costs one point, and the
                            // score can go below zero.
                            nbscore--;

                          }
                        }

                        
                   
                    }



                    if (Input.GetMouseButtonDown(0))
                    {
                        info.text = string.Empty;
                        // A press on the back of the head starts the drag turn instead of a cut.
                        if (hit.collider.tag == "back" && Input.GetMouseButtonDown(0))
                        {
                            grab = true;
                            lastmousepos = Input.mousePosition;
                        }  
                    }

                }
                if (Input.GetMouseButton(0))
                {
                    timer = timer + Time.deltaTime;

                }
                else
                {
                    timer = 0;
                }


            }
            else if (!gameover)
            {
                timer = 0;
                // Moving the mouse 100 pixels to the left adds 10 degrees of spin, which the decay
                // above then fades out.
                headrotate += (lastmousepos.x - Input.mousePosition.x) / 10;

                lastmousepos = Input.mousePosition;

                if (!Input.GetMouseButton(0))
                {
                    grab = false;
                    pressed = false;
                }
            }
        }
    }
}
