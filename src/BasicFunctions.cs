using UnityEngine;

public class BasicFunctions{

    /// <summary>
    /// Desactiva el rigidbody de la jerarquia.
    /// </summary>
    /// <param name="src">Source.</param>
    public static void DesactivateChildsRigidBody(Transform src)
    {
        //Chequeamos si el padre tiene la propiedad rigidybody.
        if (src.GetComponent<Rigidbody>())
        {
            //Desactivamos el rigidbody.
            src.GetComponent<Rigidbody>().isKinematic = true;
        }

        //Chequeamos cada objeto de la jerarquia comenzando por los hijos que   tengan como padre src.
        foreach (Transform child in src)
        {
            //Llamamos a la misma funcion recursivamente.
            DesactivateChildsRigidBody(child);
        }
    }
    /// <summary>
    /// Activa el rigidbody de la jerarquia.
    /// </summary>
    /// <param name="src">Source.</param>
    public static void ActivateChildsRigidBody(Transform src)
    {
        //Chequeamos si el padre tiene la propiedad rigidybody.
        if (src.GetComponent<Rigidbody>())
        {
            //Activamos el rigidbody.
            src.GetComponent<Rigidbody>().isKinematic = false;
        }

        //Chequeamos cada objeto de la jerarquia comenzando por los hijos que   tengan como padre src.
        foreach (Transform child in src)
        {
            //Llamamos a la misma funcion recursivamente.
            ActivateChildsRigidBody(child);
        }
    }

    /// <summary>
    /// Creates a hierarchy if not exists.
    /// If already exists just return it.
    /// </summary>
    /// <returns>The container if not exists.</returns>
    public static GameObject CreateContainerIfNotExists(string name)
    {
        GameObject root = GameObject.Find(name);

        if (root == null)
        {
            root = new GameObject(name);
        }

        return root;
    }

    /// <summary>
    /// Depth-first search that returns the first transform with the tag, starting with
    /// mainTransform itself, or null if there is none.
    /// </summary>
    public static Transform GetTransformInChildsByTag(Transform mainTransform, string tag)
    {
        if (mainTransform.CompareTag(tag))
            return mainTransform;

        foreach(Transform child in mainTransform)
        {
            Transform d = GetTransformInChildsByTag(child, tag);
            if (d != null)
                return d;
        }
        return null;
    }
}
