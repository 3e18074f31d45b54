/*
 * Animates n independent float values from a start toward a target over a fixed duration, advanced
 * by polling. Setting Authoritative or AuthoritativeMultiple makes the current transient values
 * the new start and restarts the clock. Each Tick then turns elapsed time into progress p from 0
 * to 1 and writes the interpolated values into the transient array. A fresh animation eases out
 * along 1 - (1 - p)^4. A retarget while one is running switches to a cubic that begins at the
 * slope measured on the last tick, so the motion stays continuous.
 */
using System;
using System.Collections.Generic;

namespace ramen
{
    internal class Interpolator
    {
        int n;
        private float[] v0;
        private float[] v1;
        private float[] vt;
        private DateTime t0;

        /// <summary>
        /// Slope of progress x against time fraction p, measured between the last two ticks; it
        /// seeds the cubic when the target changes mid-animation.
        /// </summary>
        float dxdp; // for spline derivative

        private float splineA;
        private float splineB;
        private float splineC;
        private bool useSpline;

        private bool animating;
        private float duration;

        float p0;
        float xt0;

        // default
        public Interpolator()
            : this(1)
        {
        }

        //nn: how many elements to interpolate independently
        public Interpolator(int nn)
        {
            n = nn;
            v0 = new float[n];
            v1 = new float[n];
            vt = new float[n];

            for (int i = 0; i < n; i++)
            {
                v0[i] = 0.0f;
                v1[i] = 0.0f;
                vt[i] = 0.0f;
            }
            dxdp = 0.0f;

            splineA = 0.0f;
            splineB = 0.0f;
            splineC = 0.0f;

            animating = false;
            useSpline = false;
            duration = 0.5f;
            t0 = DateTime.Now;
        }


        public float Authoritative
        {
            get { return v1[0]; }
            set { this.SetValue(0, value); }
        }
        /// <summary>
        /// The getter returns the internal target array itself, so writing into it changes the
        /// target without restarting the animation.
        /// </summary>
        public float[] AuthoritativeMultiple
        {
            get { return v1; }
            set { this.SetValue(value); }
        }


        public float Transient
        {
            get { return vt[0]; }
        }
        public float[] TransientMultiple
        {
            get { return vt; }
        }


        public float Old
        {
            get { return v0[0]; }
        }
        public float[] OldMultiple
        {
            get { return v0; }
            set { value.CopyTo(v0, 0); }
        }


        private void SetValue(float[] value)
        {
            this.StartAnimating();
            // The start becomes wherever the values are now, not the old target, so a retarget
            // never jumps; CopyTo throws if the given array is longer than n.
            vt.CopyTo(v0, 0);
            value.CopyTo(v1, 0);
        }
        private void SetValue(int i, float value)
        {
            this.StartAnimating();
            v0[i] = vt[i];
            v1[i] = value;
        }
        private void StartAnimating()
        {
            if (n > 0)
            {
                // Cubic x = A p^3 + B p^2 + C p with C = dxdp, B = 3 - 2C and A = C - 2 gives x(0)
                // = 0, x(1) = 1, slope C at the start and slope 0 at the end; for example C = 2
                // gives A = 0, B = -1, so x = 2p - p^2 and x(0.5) = 0.75.
                if (this.animating)
                {
                    this.useSpline = true;
                    this.splineC = dxdp;
                    this.splineB = -2.0f * splineC + 3.0f;
                    this.splineA = splineC - 2.0f;
                }
                this.p0 = 0.0f;
                this.xt0 = 0.0f;
                this.t0 = DateTime.Now;
                this.animating = true;
            }
        }
        

        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }
        public bool IsAnimating
        {
            get { return animating; }
            set { animating = value; }
        }

        // returns true, if a value was changed
        internal bool Tick()
        {
            if (this.animating)
            {
                TimeSpan t = DateTime.Now - t0;

                float p = (float)(t.TotalSeconds / this.duration);
                // Reaching the end clamps p to 1 and makes the target the new start, so a later
                // retarget with no animation running uses the ease-out curve again.
                if (p >= 1.0)
                {
                    animating = false;
                    p = 1.0f;
                    v1.CopyTo(v0, 0);
                    this.useSpline = false;
                }

                float x;
                if (this.useSpline)
                {
                    x = splineA * (p * p * p) + splineB * (p * p) + splineC * p;
                    this.Interpolate(x);
                }
                else
                {
                    x = 1.0f - (float)Math.Pow(1 - p, 4);
                    this.Interpolate(x);
                }

                // Ticks closer together than 0.001 in p give slope 0 rather than a noisy quotient.
                if (p - p0 > 0.001)
                {
                    dxdp = (x - xt0) / (p - p0);
                }
                else
                {
                    dxdp = 0.0f;
                }
                p0 = p;
                xt0 = x;
                return true;
            }
            else
            {
                return false;
            }
        }

        protected void Interpolate(float x)
        {
            for (int i = 0; i < n; i++)
            {
                vt[i] = (v1[i] - v0[i]) * x + v0[i];
            }
        }

        /// <summary>
        /// Moves the start time back past the duration so the next Tick finishes and lands exactly
        /// on the target; the values stay unchanged until that Tick.
        /// </summary>
        internal void Abort()
        {
            t0 = DateTime.Now;
            t0 = t0.AddSeconds(-this.duration - 0.01);
        }
   }
}
