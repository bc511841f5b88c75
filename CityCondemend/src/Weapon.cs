/*
 * Weapon is a SunburnObject holding per-gun settings: ammunition counts, fire and reload timing,
 * recoil state, zoom limits, muzzle-flash particles, scope texture and camera offsets; it adds no
 * methods, so other code reads and updates these fields.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using ValdaLor;
using Microsoft.Xna.Framework;

namespace CityCondemend
{
    class Weapon : SunburnObject
    {
        public Bullet bullet;
        public Vector3 handOffset=Vector3.Zero;
        /// <summary>
        /// Starts equal to noOfRoundsPerBox, so the current box begins full.
        /// </summary>
        public int noOfBulletsLeftInBox = 5;
        public int noOfRoundsPerBox = 5;
        public int noOfAmmunoBox = 10;

        public int totalBullets = 10;
        /// <summary>
        /// The 'highest' bound (0.5) is numerically smaller than the 'lowest' (20).
        /// </summary>
        public float HighestZoomRange = 0.5f, LowestZoomRange = 20;
        public SunburnObject point;
        public float fireInterval;
        public float recoil;
        public float recoilValue = 0.02f;
        public float yOffset = 0.001f, zOffset = 0.005f;
        public float FlashDistance = 3;
        public bool yUp = true, zUp = true;
        public float YrotationSpeed, ZrotationSpeed;
        public ParticleSystem flashParticles;
        public Texture2D ScopeTexture;
        public bool Zoomed, isAutomatic;
        public Vector3 rotation;
        public string Name, SoundName;
        public bool fired, recoilUp;
        public float currentRecoil;
        public float reloadTime = 2;
        public float reloadSpeed = 0.04f;
        /// <summary>
        /// Gun-camera and plain camera offsets start identical, so both views match until one pair
        /// is changed.
        /// </summary>
        public Vector3 gunCamLookOffset = new Vector3(0, 0.3f, -0.5f);
        public Vector3 gunCamOffset = new Vector3(-1.2f, 0.1f, -0.5f);
        public Vector3 camLookOffset = new Vector3(0, 0.3f, -0.5f);
        public Vector3 camOffset = new Vector3(-1.2f, 0.1f, -0.5f);
        public float zoomYUp, currentYval, currentZVal, FlashHeight;
        public BoundingOrientedBox boundingBox;
    }
}
