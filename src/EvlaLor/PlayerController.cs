/*
 * Moves the player's object toward a target point each frame while IsMoving is set; MovePlayer
 * picks the target and the speed, and TeleportPlayer jumps at once. A click opens the story unless
 * the attached FigureController is Traveling. On destroy the position is written to Main's
 * LocalStorage.
 */
using UnityEngine;

namespace EvlaLor
{
    public class PlayerController : MonoBehaviour
    {
        public static PlayerController Instance;
        public float speed = 1.3f;

        public GraphicPulser glowGraphicPulser;
        private Vector3 _target;
        private bool _isMoving = false;
        private float colliderOffset = 0f;

        private Transform _playerTransform
        {
            get
            {
                return GetComponent<Transform>();
            }
        }

        public bool IsMoving
        {
            get
            {
                return _isMoving;
            }
            set
            {
                _isMoving = value;
            }
        }

        public float ColliderOffset
        {
            get
            {
                return colliderOffset;
            }
            set
            {
                colliderOffset = value;
            }
        }

        void Awake()
        {
            Instance = this;

            if (Instance == null)
                Instance = this;
            else if (Instance != this)
                Destroy(gameObject);

            DisableGlow();
        }

        void Update()
        {
            if (_isMoving)
            {
                // MoveTowards stops at the target without overshooting, so the object stays there
                // until a new target is set.
                _playerTransform.position = Vector3.MoveTowards(_playerTransform.position, _target, speed * Time.deltaTime);
            }
        }

        public void MovePlayer(Transform targetLocation)
        {
            _isMoving = true;
            
			// Only x is shifted by ColliderOffset; y and z are the target's own.
			_target = new Vector3(targetLocation.position.x + colliderOffset, targetLocation.position.y, targetLocation.position.z);

			float distance = Vector3.Distance(_target, transform.position);
			// The new speed is derived from the previous one and replaces it: with the default 1.3
			// and a distance of 13, speed becomes 13 / 1.3 × 0.25 = 2.5; a distance of 2 gives
			// about 0.38, which the floor below raises to 1.6.
			speed = distance / speed * 0.25f;

			if (speed < 1.6f)
				speed = 1.6f;
        }

        public void OnPlayerMouseClick()
        {
            if (GetComponent<FigureController>().state == FigureController.State.Traveling)
            {
                return;
            }

			StoryController.Instance.ShowStoryAndHideMap();
        }

        public void TeleportPlayer(Vector3 targetLocation)
        {
            _playerTransform.position = targetLocation;
        }

        public void DisableGlow()
        {
            // Alpha is set to zero before the pulser is disabled, so the graphic is left
            // transparent while the pulser is off.
            Color currentColor = glowGraphicPulser.graphic.color;
            currentColor.a = 0;
            glowGraphicPulser.graphic.color = currentColor;
            glowGraphicPulser.enabled = false;
        }

        public void EnableGlow()
        {
            glowGraphicPulser.enabled = true;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {

        }

        void OnDestroy()
        {
            Main.Instance.LocalStorage.playerPosition = _playerTransform.position;
        }
    }
}
