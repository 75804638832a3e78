/*
 * Stand-in for the Unity engine, not the engine: the built-in components and assets that the
 * game's scripts use. Assets are blank placeholders that carry only a name.
 */
using System;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object { }
    public class GUISkin : Object { }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("[sound] " + clip?.name);
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float maxSize { get; set; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;

        public static Camera main =>
            Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        // x and y run from 0 to 1 across the view, z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            float half = (float)Math.Tan(fieldOfView * Math.PI / 360);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(0.5f + p.x / (p.z * half * aspect) / 2, 0.5f + p.y / (p.z * half) / 2, p.z);
        }
    }

    public class Renderer : Component
    {
        // Inside the view of some enabled camera on an active object.
        public bool isVisible => gameObject.activeInHierarchy && Engine.Live<Camera>().Where(c => c.enabled).Any(c =>
        {
            Vector3 v = c.WorldToViewportPoint(transform.position);
            return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
        });
    }

    public class Collider : Component
    {
        internal float radius = 1;
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; }
        internal ControllerColliderHit(Collider collider) { this.collider = collider; }
    }

    public class CharacterController : Collider
    {
        // Moves the object, then tells its scripts of each collider it touches outside itself.
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            foreach (var c in Engine.Live<Collider>())
                if (!c.transform.IsChildOf(transform) && Vector3.Distance(c.transform.position, transform.position) < radius + c.radius)
                    foreach (var s in gameObject.components.OfType<MonoBehaviour>())
                        Engine.Call(s, "OnControllerColliderHit", new ControllerColliderHit(c));
        }
    }

    public static class Physics
    {
        // Sweeps a sphere along the ray; the nearest collider on a layer in the mask is hit.
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var c in Engine.Live<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 toCenter = c.transform.position - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction);
                float reach = radius + c.radius;
                float miss = Vector3.Dot(toCenter, toCenter) - along * along;
                if (along < 0 || miss > reach * reach || toCenter.magnitude <= reach)
                    continue;
                float enter = along - (float)Math.Sqrt(reach * reach - miss);
                if (enter <= maxDistance && enter < nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, collider = c };
                }
            }
            return nearest != float.MaxValue;
        }
    }
}
