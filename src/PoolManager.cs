using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public PhotonView myphotonView;
    // Static instance of PoolManager which allows it to be accessed by any other script.
    static PoolManager _instance;
    /// <summary>
    /// One stack per concrete PoolObject subtype; Spawn and DeSpawn look up by exact runtime type,
    /// so a derived type never shares a base type's stack.
    /// </summary>
    private Dictionary<System.Type, Stack<PoolObject>> poolObjects;
    internal PoolObject obj;

    void Awake ()
    {
    }
    void Start()
    {
        myphotonView = GetComponent<PhotonView>();
        if (PhotonNetwork.isMasterClient)
        {
            // Only the master sends this, but it runs on every client, buffered so a client joining
            // later builds its own dictionary too.
            myphotonView.RPC("PrepareToInstantiate", PhotonTargets.AllBuffered);
        }
    }
    [RPC]
   private void PrepareToInstantiate()
    {
        // Recreated on each call, so a second PrepareToInstantiate drops every pooled instance
        // already stacked.
        poolObjects = new Dictionary<System.Type, Stack<PoolObject>>();

        // The objects that we want to use pooling for. All the objects have to be in Resources folder.
        string path = "";
        PoolObject[] prefabsReferences = Resources.LoadAll<PoolObject>(path);
        foreach (PoolObject prefabObj in prefabsReferences)
        {
            // First we create a new item on our dictionary for each kind of object of the prefabsReferences that we pass
            // through the parameter of the constructor
            poolObjects.Add(prefabObj.GetType(), new Stack<PoolObject>());
           if(PhotonNetwork.isMasterClient)
            {
                // Only the master creates network instances; other clients receive them through
                // Photon and see them pushed by the Disable RPC.
                for (int j = 0; j < prefabObj.nPreloads; j++)
                {
                    LoadNewInstance(prefabObj);
                }
           }
        }
    }
    public void LoadNewInstance(PoolObject obj)
    {
        GameObject go;
        go = PhotonNetwork.Instantiate(obj.name, transform.position, gameObject.transform.rotation, 0);
        PoolObject po = go.GetComponent<PoolObject>();
        // Every client deactivates and stacks this instance when this RPC arrives.
        myphotonView.RPC("Disable", PhotonTargets.All, po.myphotonView.instantiationId);
    }

    public T Spawn<T>()  where T : PoolObject
    {
        System.Type type = typeof(T);
        // Pop throws when the stack for T is empty, and a missing key throws too; nothing here
        // grows the pool on demand.
        PoolObject obj = poolObjects[type].Pop();
        obj.gameObject.SetActive(true);

        return obj as T;
    }

    
    [RPC]
    public void DeSpawn()
    {
        // Uses the shared obj field as the argument, so the caller must set obj before sending
        // this RPC.
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform);
        poolObjects[obj.GetType()].Push(obj);
    }

    // Static method which allows acces to PoolManager from other scripts.
    public static PoolManager instance
    {
        get
        {
            // If the static member variable _instance is null - thus PoolMangaer doesn't exist.
            if (_instance == null)
            {
                // Find any PoolManager in the scene.
                _instance = FindObjectOfType<PoolManager>();
            }
            // Return the instance.
            return _instance;
        }
    }


    [RPC]
    void Disable(int instantiationId)
    {
        // FindObjectsOfType skips inactive objects, so instances already despawned are not found
        // again.
        PoolObject[] objects = FindObjectsOfType<PoolObject>();

        foreach (PoolObject o in objects)
        {
            // Only the instance with the passed id is stacked.
            if (o.myphotonView.instantiationId == instantiationId)
            {
                obj = o;
                DeSpawn();
            }
        }
    }
}
