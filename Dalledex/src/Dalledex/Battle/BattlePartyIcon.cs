using UnityEngine;

using Dalledex.Engine;

namespace Dalledex.Battle
{
	/**
	 * 戦闘中のパーティアイコン
	 * One party slot on the bottom bar. Its animator takes the pose triggers (Entry, Stay, Home,
	 * Select...), each after its own delay; a later trigger replaces one still waiting.
	 */
	public class BattlePartyIcon : MonoBehaviour
	{
		[SerializeField] SpriteRenderer _face = null;
		[SerializeField] GameObject _navel = null;
		[SerializeField] GameObject _changeBallPrefab = null;
		[SerializeField] GameObject _continuedLeaderSkill = null;

		PLBtlUnit _ownerUnit = null;
		string _trigger = null;
		float _delay = 0.0f;

		public PLBtlUnit OwnerUnit { get { return _ownerUnit; } set { _ownerUnit = value; } }
		// The party slot the icon stands for; -1 for an icon without a unit.
		public int Index { get { return _ownerUnit != null ? _ownerUnit.UnitIndex : -1; } }
		// Where the selection cursor sits; the icon itself when no navel node is set.
		public GameObject NavelObject { get { return _navel != null ? _navel : gameObject; } }

		void Update()
		{
			if (_trigger == null)
			{
				return;
			}
			_delay -= Director.DeltaTime;
			if (_delay <= 0.0f)
			{
				Animator animator = GetComponent<Animator>();
				if (animator != null)
				{
					animator.SetTrigger(_trigger);
				}
				_trigger = null;
			}
		}

		public void Trigger(string name, float delay)
		{
			_trigger = name;
			_delay = delay;
		}

		public void SetSprite(Sprite sprite)
		{
			if (_face != null)
			{
				_face.sprite = sprite;
			}
		}

		// Marks the slot whose leader skill keeps working.
		public void SetContinuedLeaderSkill(bool view)
		{
			if (_continuedLeaderSkill != null)
			{
				_continuedLeaderSkill.SetActive(view);
			}
		}

		/**
		 * Plays the effect once over the icon after the delay; false when there is no effect to
		 * play (no name, no value, or no such effect loaded).
		 */
		public bool SSAOnceDestroy(string type, int effectPer, float delayTime)
		{
			if (string.IsNullOrEmpty(type) || effectPer <= 0)
			{
				return false;
			}
			OneShotSSA ssa = OneShotSSA.Factory(AssetsController.Instance, type, null, true);
			if (ssa == null)
			{
				return false;
			}
			ssa.transform.parent = NavelObject.transform;
			ssa.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			ssa.transform.localScale = Vector3.one;
			ssa.DelayTime = delayTime;
			return true;
		}

		/**
		 * The ball taking the unit's element flies from this icon to the player; none without a
		 * ball prefab.
		 */
		public BattleChangeBall ChangeBallThrow()
		{
			if (_changeBallPrefab == null)
			{
				return null;
			}
			GameObject go = Instantiate(_changeBallPrefab) as GameObject;
			BattleChangeBall ball = go.GetComponent<BattleChangeBall>();
			ball.ChangeBallThrow(transform.position, _ownerUnit != null ? _ownerUnit.Element : 0);
			return ball;
		}
	}
}
