// Stand-in for PUN 1.x PhotonView: view ids, ownership, instantiation data, RPCs by name and observed serialization.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    private static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();

    /// <summary>Scene views may have their id set by the scene (the host's table); 0 means "give me one".</summary>
    [SerializeField]
    private int viewIdField;

    public int group;

    public ViewSynchronization synchronization = ViewSynchronization.UnreliableOnChange;

    /// <summary>The components whose OnPhotonSerializeView is called; empty means every component of this GameObject that has one.</summary>
    public List<Component> ObservedComponents = new List<Component>();

    private bool ready;
    private bool sceneView;
    private PhotonPlayer ownerPlayer;
    private int ownerActor;
    private object[] data;

    public int viewID
    {
        get { Setup(); return viewIdField; }
        set
        {
            if (ready) Unregister();
            viewIdField = value;
            if (ready) Register();
        }
    }

    public bool isMine
    {
        get
        {
            Setup();
            return ownerPlayer != null ? ownerPlayer == PhotonNetwork.player : PhotonNetwork.isMasterClient;
        }
    }

    /// <summary>True for views of the scene and of InstantiateSceneObject: the room owns them.</summary>
    public bool isSceneView { get { Setup(); return sceneView; } }

    /// <summary>Null for room-owned (scene) views.</summary>
    public PhotonPlayer owner { get { Setup(); return ownerPlayer; } }

    public int ownerId { get { Setup(); return ownerActor; } }

    public object[] instantiationData { get { Setup(); return data; } }

    /// <summary>What the owner wrote in its last OnPhotonSerializeView pass (test-facing).</summary>
    public object[] LastSerializedData { get; private set; }

    public static PhotonView Find(int viewID)
    {
        PhotonView view;
        return views.TryGetValue(viewID, out view) && view != null ? view : null;
    }

    internal static List<PhotonView> All()
    {
        return views.Values.ToList();
    }

    internal static void ForgetDestroyed()
    {
        foreach (var pair in views.ToList())
        {
            if (pair.Value == null) views.Remove(pair.Key);
        }
    }

    private void Awake()
    {
        Setup();
    }

    private void OnDestroy()
    {
        Unregister();
    }

    // Takes an id once: from PhotonNetwork.Instantiate while it clones a prefab, else as a view of the scene.
    internal void Setup()
    {
        if (ready) return;
        ready = true;
        var context = PhotonNetwork.pending;
        if (context != null)
        {
            context.views.Add(this);
            ownerPlayer = context.owner;
            ownerActor = context.owner != null ? context.owner.ID : 0;
            sceneView = context.owner == null;
            data = context.data;
            group = context.group;
            viewIdField = FreeId(context.owner != null ? context.owner.ID * 1000 + 1 : 500);
        }
        else
        {
            sceneView = true;
            if (viewIdField <= 0) viewIdField = FreeId(1);
        }
        Register();
        PhotonNetwork.EnsureHooked();
    }

    private static int FreeId(int start)
    {
        int id = start;
        while (Find(id) != null) id++;
        return id;
    }

    private void Register()
    {
        PhotonView existing = Find(viewIdField);
        if (existing != null && existing != this) Debug.LogWarning("PhotonView ID duplicate found: " + viewIdField + " (" + existing.name + " and " + name + ")");
        views[viewIdField] = this;
    }

    private void Unregister()
    {
        PhotonView existing;
        if (views.TryGetValue(viewIdField, out existing) && ReferenceEquals(existing, this)) views.Remove(viewIdField);
    }

    /// <summary>Calls the [PunRPC] method of that name on every component of this GameObject, for the targets on this client.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        Setup();
        Room room = PhotonNetwork.room;
        if (room == null)
        {
            Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
            return;
        }
        object[] args = parameters ?? new object[0];
        var info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this);
        if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer)
        {
            room.BufferedRpcs.Add(new Room.BufferedRpc { ViewID = viewIdField, Method = methodName, Args = args, Sender = PhotonNetwork.player });
        }
        switch (target)
        {
            case PhotonTargets.All:
            case PhotonTargets.AllBuffered:
                ExecuteRpc(methodName, args, info);
                break;
            case PhotonTargets.MasterClient:
                if (PhotonNetwork.isMasterClient) ExecuteRpc(methodName, args, info);
                break;
            case PhotonTargets.AllViaServer:
            case PhotonTargets.AllBufferedViaServer:
                Engine.Post(() =>
                {
                    if (this != null && PhotonNetwork.room == room) ExecuteRpc(methodName, args, info);
                });
                break;
        }
    }

    internal void ExecuteRpc(string methodName, object[] args, PhotonMessageInfo info)
    {
        bool found = false;
        foreach (var behaviour in GetComponents<MonoBehaviour>())
        {
            if (behaviour == null) continue;
            foreach (var method in PunReflection.RpcMethods(behaviour.GetType(), methodName))
            {
                object[] callArgs = PunReflection.Fit(method, args, info);
                if (callArgs == null) continue;
                found = true;
                PunReflection.Invoke(behaviour, method, callArgs);
            }
        }
        if (!found)
        {
            string types = string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name));
            Debug.LogError("PhotonView with ID " + viewIdField + " has no method \"" + methodName + "\" marked with the [PunRPC] property that takes (" + types + ").");
        }
    }

    private IEnumerable<Component> Observed()
    {
        var listed = ObservedComponents != null ? ObservedComponents.Where(c => c != null).ToList() : new List<Component>();
        if (listed.Count > 0) return listed;
        return GetComponents<MonoBehaviour>().Where(b => b != null && PunReflection.SerializeMethod(b.GetType()) != null).Cast<Component>();
    }

    // The owner's pass: every observed component writes into one stream, in component order.
    internal void WriteSerialized(PhotonMessageInfo info)
    {
        var stream = new PhotonStream(true, null);
        foreach (var component in Observed()) PunReflection.Serialize(component, stream, info);
        LastSerializedData = stream.ToArray();
    }

    /// <summary>Test hook: this view receives data as a remote copy would (OnPhotonSerializeView with a reading stream).</summary>
    public void SimulateSerializeReceive(object[] data, PhotonPlayer sender = null, double timestamp = -1)
    {
        var stream = new PhotonStream(false, data);
        var info = new PhotonMessageInfo(sender ?? ownerPlayer, timestamp < 0 ? PhotonNetwork.time : timestamp, this);
        foreach (var component in Observed()) PunReflection.Serialize(component, stream, info);
    }
}
