/*
 * Sends a sliced bubble's particles to the matching request bubble, then fades them out and
 * resumes the sliceable object. SendParticlesToTarget restarts the MoveParticles coroutine. That
 * coroutine snapshots the live particles, moves them one after another toward fixed points around
 * the request bubble, calls InflateBubble, fades their alpha, then calls Resume and clears the
 * system. If the view cannot chain or has no bubble for the mentor, it goes straight to Resume and
 * Clear.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TelraTia.Extensions;
using SlicingMinigameEngine;

public class SliceToFillParticleController : MonoBehaviour 
{
    [SerializeField]
    private float m_ParticleToTargetFinishedPercent = 0.8f;
    [SerializeField]
    private float m_ParticleMovementSpace = 0.2f;
    [SerializeField]
    private float m_ParticleToTargetDuration = 1.0f;
    [SerializeField]
    private float m_ParticleRotationDegrees = 10.0f;
    [SerializeField]
    private float m_TargetRadius = 5.0f;
    [SerializeField]
    private float m_ParticleFadeDuration = 0.2f;

    private ParticleSystem m_ParticleSystem = null;
    private StoppableCoroutine m_MovingCoroutine = null;

    /// <summary>
    /// GetParticles reads at most 40 particles into this array, and SetParticles writes back only
    /// that many.
    /// </summary>
    private ParticleSystem.Particle[] m_Particles = new ParticleSystem.Particle[40];    // 40 is MAX.
    
    private SliceableObject m_SliceableObject = null;

    private void Awake()
    {
        m_ParticleSystem = this.GetComponent<ParticleSystem>();
    }

    private void OnDestroy()
    {
        if (null != m_MovingCoroutine)
        {
            m_MovingCoroutine.Stop();
            m_MovingCoroutine = null;
        }
    }

    public void SendParticlesToTarget(SliceableObject sliceableObject)
    {
        // Does nothing when this object is inactive. In that case the sliceable object is not
        // resumed here.
        if(this.gameObject.activeSelf)
        {
            m_SliceableObject = sliceableObject;
            if (null != m_MovingCoroutine)
            {
                // The previous run is stopped first, so only one coroutine writes the particles at
                // a time.
                m_MovingCoroutine.Stop();
            }

            m_MovingCoroutine = this.StartStoppableCoroutine(MoveParticles());
        }
    }

    private IEnumerator MoveParticles()
    {
		float t = 0.0f;
		float tIncrement = 1.0f / m_ParticleToTargetDuration;
                
        // This count is taken once. Particles emitted later are not moved.
        int numParticlesAlive = m_ParticleSystem.GetParticles(m_Particles);

        SliceToFillStepView stepView = FlowManager.Instance.CurrentView as SliceToFillStepView;

        if(null != stepView && stepView.CanBurstChain)
        {
            GameEnums.eMentor mentor = GenericFunctions.BubbleColorToMentor(m_SliceableObject.ObjectType);
            RequestBubble requestBubble = stepView.RequestBubbleController.GetBubbleByMentor(mentor);

            if(null != requestBubble)
            {
                // With no chains left, the move phase is skipped, but InflateBubble and the fade
                // still run.
                bool fadeOnly = requestBubble.NumberOfChainsLeft <= 0;

                if(fadeOnly == false)
                {
                    List<Vector3> targetPosition = new List<Vector3>();
                    List<float> moveTimers = new List<float>();

                    //initizlizations
                    for(int i = 0; i < numParticlesAlive; ++i)
                    {
                        //add start times
                        moveTimers.Add(0.0f);

                        //Set target position here, don't want values to jump because of bubble position.
                        Vector2 randomRadius = Random.insideUnitCircle * m_TargetRadius;
                        // Targets are fixed at the start so a moving bubble does not make
                        // particles jump. The target z is the bubble's z.
                        targetPosition.Add(this.transform.InverseTransformPoint(requestBubble.transform.position + new Vector3(randomRadius.x, randomRadius.y, 0f)));
                    }

                    //move to the target
                    while (moveTimers.Count > 0 && moveTimers[moveTimers.Count - 1] <= m_ParticleToTargetFinishedPercent && numParticlesAlive > 0)
                    {
                        // Each frame, a particle lerps from where it is now toward its target by
                        // its own progress, so it eases in. With duration 1 and spacing 0.2, each
                        // particle starts about 0.2 s after the previous one. Ten particles
                        // therefore finish near 1.8 + 0.8 = 2.6 s.
                        for (int i = 0; i < numParticlesAlive; ++i)
                        {
                            //set positions and rotation
                            m_Particles[i].position = Vector3.Lerp(m_Particles[i].position, targetPosition[i], moveTimers[i]);

                            //move the next particle, very important to not overlap these ifs
                            if (i > 0)
                            {
                                if (moveTimers[i - 1] >= m_ParticleMovementSpace)
                                {
                                    moveTimers[i] += tIncrement * Time.deltaTime;
                                }
                            }
                            else
                            {
                                moveTimers[i] += tIncrement * Time.deltaTime;
                            }

                            //set rotation
                            m_Particles[i].rotation = Mathf.Lerp(m_Particles[i].rotation, m_Particles[i].rotation + m_ParticleRotationDegrees, t);
                        }

                        //update timers
                        t += tIncrement * Time.deltaTime;

                        //assign values
                        m_ParticleSystem.SetParticles(m_Particles, numParticlesAlive);

                        yield return null;
                    }
                }

                //add particles to the bubble after we reach the target
                stepView.RequestBubbleController.InflateBubble(mentor);
                   
                //fade out the end of the particle animation
                t = 0.0f;
                // A 0.2 s fade gives 5 per second, so t reaches 1 after about 0.2 s.
                tIncrement = 1.0f / m_ParticleFadeDuration;
                while (t <= 1.0f && numParticlesAlive > 0)
			    {
                    for(int i = 0; i < numParticlesAlive; ++i)
                    {
                        //get color and lerp
                        Color particleColor = m_Particles[i].color;
                        // Alpha is lerped from its current value, so the fade compounds each frame
                        // and reaches 0 once t hits 1.
                        particleColor.a = Mathf.Lerp(particleColor.a, 0.0f, t);
                        m_Particles[i].color = particleColor;

                        //lerp rotation: same values as above to calculate a smooth rotation
                        m_Particles[i].rotation = Mathf.Lerp(m_Particles[i].rotation, m_Particles[i].rotation + m_ParticleRotationDegrees, t);
                    }

                    //update values
                    m_ParticleSystem.SetParticles(m_Particles, numParticlesAlive);
    			    t += tIncrement * Time.deltaTime;
                    yield return null;
                }

                //resume the sliceable object after we are done
                m_SliceableObject.Resume();
                // Clear removes the faded particles so none are left once the object resumes.
                m_ParticleSystem.Clear();
            }
            else
            {
                m_SliceableObject.Resume();
                m_ParticleSystem.Clear();
            }
        }
        else
        {
            m_SliceableObject.Resume();
            m_ParticleSystem.Clear();
        }
    }
}
