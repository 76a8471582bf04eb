/*
 * Damages each object with a DeDamageable that enters the hit box trigger, at most once per object
 * until the component is disabled. Damage uses the owner's AttackValue and a direction pointing
 * from the target toward the owner. Start records baseline sizes that UpdateSize scales from, so
 * repeated calls don't compound.
 */
using R3;
using R3.Triggers;
using PelbeVik;
using System.Collections.Generic;
using UnityEngine;

using System;

public class MeleeWeapon : MonoBehaviour
{
    [SerializeField] private GameObject _effect;
    [SerializeField] private DeDamageable m_OwnerUnit;

    private bool throwingHit;
    private bool m_InAttack;
    [SerializeField] private BoxCollider m_hitCol;

    private Vector3 _srcColSize;
    private Vector3 _srcEffectSize;

    private HashSet<int> m_hitIds = new HashSet<int>();
    
    public void Start()
    {
        // These baselines are zero until Start runs, so UpdateSize has to come after it.
        _srcColSize = m_hitCol.size;
        _srcEffectSize = _effect.transform.localScale;
    }

    public void SetOwner(DeDamageable owner)
    {
        m_OwnerUnit = owner;
    }

    public void UpdateSize(int sizeLevel)
    {
        if(sizeLevel == 1)
        {
            // Level 1 sets the collider to 2.5 times the baseline and level 2 sets it to 3.5
            // times, so 1×1×2 becomes 2.5×2.5×5; other levels change nothing.
            m_hitCol.size = _srcColSize * 2.5f;
            _effect.transform.localScale = _srcColSize * 1.25f;
        }
        else if (sizeLevel == 2)
        {
            m_hitCol.size = _srcColSize * 3.5f;
            _effect.transform.localScale = _srcColSize * 2.0f;
        }
    }

    public void OnDisable()
    {
        m_hitIds.Clear();
    }

    public void Awake()
    {
        m_hitCol.OnTriggerEnterAsObservable().Subscribe(col =>
        {
            int n = col.gameObject.GetInstanceID();
            if (m_hitIds.Contains(n) == false)
            {
                // The ID is recorded before the component check, so objects without DeDamageable
                // are also skipped on later entries.
                m_hitIds.Add(n);

                var unit = col.GetComponent<DeDamageable>();

                if (unit != null)
                {
                    DamageMessage data = new DamageMessage();
                    data.damageSource = this.transform.position;
                    data.amount = m_OwnerUnit.AttackValue;
                    data.direction = (m_OwnerUnit.transform.position - unit.transform.position).normalized;
                    unit.ApplyDamage(data);
                }
            }
        }).AddTo(this);
    }


    bool CheckDamage(Collider other)
    {
        return true;
    }
}
