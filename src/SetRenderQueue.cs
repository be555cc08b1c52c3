using UnityEngine;





[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[]{3000};

    protected void Awake()
    {
        // The materials property hands back per-object copies, so other objects sharing a material
        // keep their own order.
        var mats = GetComponent<Renderer>().materials; //materials d'un objet dans le jeu
        // Extra materials or extra queue values beyond the shorter array are left untouched.
        for (var i = 0; i < mats.Length && i < m_queues.Length; ++i) 
        {
            mats[i].renderQueue = m_queues[i]; //change la render queue de la materials pour definir l'ordre de rendu
        }
    }
}
