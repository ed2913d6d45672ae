/*
 * A drawing view that turns touch input into smooth strokes whose width can vary, kept in an
 * offscreen bitmap. OnTouchEvent passes each touch position to AddPoint. AddPoint keeps a short
 * window of recent points, derives Bezier control points from them with
 * CalculateCurveControlPoints, and has AddBezier stamp round dots along the curve onto the cached
 * bitmap; OnDraw then copies that bitmap to the screen. The bitmap is created lazily at the view's
 * current size and dropped by Clear. SetIsEmpty tells the optional listener when the pad switches
 * between empty and signed.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Runtime;

namespace Ralsaren.Droid.UI.Controls
{
	/// <summary>
	/// Registers the Java name, so layouts can refer to the view as views.SignaturePad.
	/// </summary>
	[Register("views.SignaturePad")]
	public class SignaturePad : View
	{
		public interface OnSignedListener
		{
			void OnSigned();


			void OnClear();
		}

		// View state
		List<TimedPoint> mPoints;
		bool mIsEmpty;
		/// <summary>
		/// Set only on Down, so for Move and Up the dirty rectangle spans from the stroke's
		/// starting point to the current touch.
		/// </summary>
		float mLastTouchX;
		float mLastTouchY;
		float mLastVelocity;
		/// <summary>
		/// The width the previous curve ended with, used as the next curve's starting width so
		/// segments join without a jump; Clear resets it to the midpoint of the two limits, 5 with
		/// the defaults.
		/// </summary>
		float mLastWidth;
		RectF mDirtyRect;

		// Configurable parameters
		float mMinWidth;
		float mMaxWidth;
		float mVelocityFilterWeight;

		// Listener
		OnSignedListener mOnSignedListener;

		// Cache
		Bitmap mSignatureBitmap;
		/// <summary>
		/// Draws into mSignatureBitmap; EnsureSignatureBitmap creates both together.
		/// </summary>
		Canvas mSignatureBitmapCanvas;

		// Paint
		Paint mPaint = new Paint();

		// Path
		Path mPath = new Path();

		// Write State
		bool writeMode = true;

		/// <summary>
		/// These constructors serve layout inflation, and both read the styled attributes.
		/// </summary>
		public SignaturePad(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(attrs);
		}

		public SignaturePad(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(attrs);
		}

		void Initialize(IAttributeSet attrs)
		{
			var a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.SignaturePad, 0, 0);
			try
			{
				// When an attribute is absent the defaults are widths 3 and 7, filter weight 0.9
				// and a black pen; Recycle in the finally block returns the attribute array even
				// if a read throws.
				mMinWidth = a.GetFloat(Resource.Styleable.SignaturePad_minWidth, 3f);
				mMaxWidth = a.GetFloat(Resource.Styleable.SignaturePad_maxWidth, 7f);
				mVelocityFilterWeight = a.GetFloat(Resource.Styleable.SignaturePad_velocityFilterWeight, 0.9f);
				mPaint.Color = a.GetColor(Resource.Styleable.SignaturePad_penColor, (int)Color.Black);
			}
			finally
			{
				a.Recycle();
			}

			// Configure the pen Paint
			mPaint.AntiAlias = true;
			// The stroke style with round caps makes each DrawPoint in AddBezier a round dot whose
			// diameter is the current stroke width.
			mPaint.SetStyle(Paint.Style.Stroke);
			mPaint.StrokeCap = Paint.Cap.Round;
			mPaint.StrokeJoin = Paint.Join.Round;

			// Property init
			mDirtyRect = new RectF();

			// Set up initial state
			Clear();
		}

		/// <summary>
		/// Down adds the touch point twice, so the first Move brings the list to three points, and
		/// the front point is then duplicated to make four. With points p0 to p3, the segment drawn
		/// runs from p1 to p2. Its first control point comes from the triple p0, p1, p2 and its
		/// second from p1, p2, p3, so each curve lags the newest point by one.
		/// </summary>
		public void AddPoint(TimedPoint newPoint)
		{
			mPoints.Add(newPoint);

			if (mPoints.Count > 2)
			{
				// To reduce the initial lag make it work with 3 points
				// by duplicating the first point
				if (mPoints.Count == 3) mPoints.Insert(0, mPoints[0]);

				// _points array will always have 4 points here.
				var tmp = CalculateCurveControlPoints(mPoints[0], mPoints[1], mPoints[2]);
				var c2 = tmp.c2;
				tmp = CalculateCurveControlPoints(mPoints[1], mPoints[2], mPoints[3]);
				var c3 = tmp.c1;
				var curve = new Bezier(mPoints[1], c2, c3, mPoints[2]);

				var startPoint = curve.startPoint;
				var endPoint = curve.endPoint;

				var velocity = endPoint.VelocityFrom(startPoint);
				velocity = 10f;

				var newWidth = StrokeWidth(velocity);

				// The Bezier's width starts out as last curve's final width.
				AddBezier(curve, mLastWidth, newWidth);

				mLastVelocity = velocity;
				mLastWidth = newWidth;

				// Remove the first element from the list,
				// so that we always have no more than 4 _points in _points array.
				mPoints.RemoveAt(0);
			}
		}

		/// <summary>
		/// Samples the cubic Bezier at floor(curve.Length()) evenly spaced t values, leaving out t
		/// = 1. A length of 12.7 gives 12 dots at t = 0, 1/12, …, 11/12, and a length below 1 draws
		/// nothing.
		/// </summary>
		void AddBezier(Bezier curve, float startWidth, float endWidth)
		{
			EnsureSignatureBitmap();

			var originalWidth = mPaint.StrokeWidth;
			var widthDelta = endWidth - startWidth;
			var drawSteps = (float) System.Math.Floor(curve.Length());

			for (var i = 0; i < drawSteps; i++)
			{
				// Calculate the Bezier (x, y) coordinate for this step.
				var t = (float) i/drawSteps;
				var tt = t*t;
				var ttt = tt*t;
				var u = 1.0f - t;
				var uu = u*u;
				var uuu = uu*u;

				var x = uuu*curve.startPoint.X;
				x += 3*uu*t*curve.control1.X;
				x += 3*u*tt*curve.control2.X;
				x += ttt*curve.endPoint.X;

				var y = uuu*curve.startPoint.Y;
				y += 3*uu*t*curve.control1.Y;
				y += 3*u*tt*curve.control2.Y;
				y += ttt*curve.endPoint.Y;

				// Set the incremental stroke width and draw.
				mPaint.StrokeWidth = startWidth + ttt*widthDelta;

				mSignatureBitmapCanvas.DrawPoint(x, y, mPaint);
				ExpandDirtyRect(x, y);
			}

			// Restores the width because OnDraw uses the same Paint.
			mPaint.StrokeWidth = originalWidth;
		}

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);
			if (mSignatureBitmap != null)
			{
				canvas.DrawBitmap(mSignatureBitmap, 0, 0, mPaint);
			}
		}

		/// <summary>
		/// Shifts the midpoints of s1–s2 and s2–s3 so the line between them passes through s2,
		/// split in proportion to the two segment lengths. For s1 = (0,0), s2 = (10,0) and s3 =
		/// (10,10): m1 = (5,0), m2 = (10,5), k = 0.5, cm = (7.5,2.5), and the shift (2.5,−2.5)
		/// gives controls (7.5,−2.5) and (12.5,2.5).
		/// </summary>
		public ControlTimedPoints CalculateCurveControlPoints(TimedPoint s1, TimedPoint s2, TimedPoint s3)
		{
			var dx1 = s1.X - s2.X;
			var dy1 = s1.Y - s2.Y;
			var dx2 = s2.X - s3.X;
			var dy2 = s2.Y - s3.Y;

			var m1 = new TimedPoint((s1.X + s2.X)/2.0f, (s1.Y + s2.Y)/2.0f);
			var m2 = new TimedPoint((s2.X + s3.X)/2.0f, (s2.Y + s3.Y)/2.0f);

			var l1 = (float) System.Math.Sqrt((dx1*dx1) + (dy1*dy1));
			var l2 = (float) System.Math.Sqrt((dx2*dx2) + (dy2*dy2));

			var dxm = (m1.X - m2.X);
			var dym = (m1.Y - m2.Y);
			var k = l2/(l1 + l2);
			var cm = new TimedPoint(m2.X + dxm*k, m2.Y + dym*k);

			var tx = s2.X - cm.X;
			var ty = s2.Y - cm.Y;

			return new ControlTimedPoints(
				new TimedPoint(m1.X + tx, m1.Y + ty),
				new TimedPoint(m2.X + tx, m2.Y + ty));
		}

		public float StrokeWidth(float velocity)
		{
			// Faster movement gives a thinner line, never below the minimum: with the defaults,
			// velocity 0 gives 7 and velocity 10 gives max(7/11, 3) = 3.
			return System.Math.Max(mMaxWidth/(velocity + 1), mMinWidth);
		}

		/// <summary>
		/// Drops the cached bitmap instead of erasing it, so the next draw creates a fresh one at
		/// the current size. The listener hears OnClear only if the pad was not already empty;
		/// Initialize calls this before any listener can be set.
		/// </summary>
		public void Clear()
		{
			mPoints = new List<TimedPoint>();
			mLastVelocity = 0;
			mLastWidth = (mMinWidth + mMaxWidth)/2;
			mPath.Reset();
			mSignatureBitmap = null;
			SetIsEmpty(true);
			Invalidate();
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			// Returning false leaves the event to other views.
			if (!Enabled) return false;

			if (writeMode == false) return false;

			var eventX = e.GetX();
			var eventY = e.GetY();


			switch (e.Action)
			{
				case MotionEventActions.Down:
					// Keeps parent containers such as scroll views from taking over the gesture
					// while drawing.
					Parent.RequestDisallowInterceptTouchEvent(true);
					mPoints.Clear();
					mPath.MoveTo(eventX, eventY);
					mLastTouchX = eventX;
					mLastTouchY = eventY;
					AddPoint(new TimedPoint(eventX, eventY));
					// On an empty pad this fires OnSigned at the first touch, before any curve is
					// drawn.
					SetIsEmpty(false);
					ResetDirtyRect(eventX, eventY);
					AddPoint(new TimedPoint(eventX, eventY));
					break;
				case MotionEventActions.Move:
					ResetDirtyRect(eventX, eventY);
					AddPoint(new TimedPoint(eventX, eventY));
					break;
				case MotionEventActions.Up:
					ResetDirtyRect(eventX, eventY);
					AddPoint(new TimedPoint(eventX, eventY));
					Parent.RequestDisallowInterceptTouchEvent(true);
					break;
				default:
					return false;
			}

			// Only the touched area is redrawn, padded by the maximum stroke width so dots at the
			// edge are not cut off.
			Invalidate(
				(int) (mDirtyRect.Left - mMaxWidth),
				(int) (mDirtyRect.Top - mMaxWidth),
				(int) (mDirtyRect.Right + mMaxWidth),
				(int) (mDirtyRect.Bottom + mMaxWidth));

			return true;
		}

		/// <summary>
		/// The else-if is enough because, with Left ≤ Right and Top ≤ Bottom, a coordinate cannot
		/// lie beyond both edges of one axis.
		/// </summary>
		void ExpandDirtyRect(float historicalX, float historicalY)
		{
			if (historicalX < mDirtyRect.Left)
			{
				mDirtyRect.Left = historicalX;
			}
			else if (historicalX > mDirtyRect.Right)
			{
				mDirtyRect.Right = historicalX;
			}

			if (historicalY < mDirtyRect.Top)
			{
				mDirtyRect.Top = historicalY;
			}
			else if (historicalY > mDirtyRect.Bottom)
			{
				mDirtyRect.Bottom = historicalY;
			}
		}

		void ResetDirtyRect(float eventX, float eventY)
		{
			mDirtyRect.Left = Math.Min(mLastTouchX, eventX);
			mDirtyRect.Right = Math.Max(mLastTouchX, eventX);
			mDirtyRect.Top = Math.Min(mLastTouchY, eventY);
			mDirtyRect.Bottom = Math.Max(mLastTouchY, eventY);
		}

		public void SetOnSignedListener(OnSignedListener listener)
		{
			mOnSignedListener = listener;
		}

		public bool IsEmpty()
		{
			return mIsEmpty;
		}

		void SetIsEmpty(bool newValue)
		{
			// The listener is called only when the state actually changes.
			if (mIsEmpty != newValue)
			{
				mIsEmpty = newValue;
				if (mOnSignedListener != null)
				{
					if (mIsEmpty)
					{
						mOnSignedListener.OnClear();
					}
					else
					{
						mOnSignedListener.OnSigned();
					}
				}
			}
		}

		/// <summary>
		/// Draws the transparent drawing over white in a new bitmap of the same size and leaves the
		/// cache untouched. If nothing has been drawn, EnsureSignatureBitmap creates a blank
		/// bitmap, which needs the view to have a nonzero laid-out size.
		/// </summary>
		public Bitmap GetSignatureBitmap()
		{
			var originalBitmap = GetTransparentSignatureBitmap();
			var whiteBgBitmap = Bitmap.CreateBitmap(originalBitmap.Width, originalBitmap.Height,
				Bitmap.Config.Argb8888);
			var canvas = new Canvas(whiteBgBitmap);
			canvas.DrawColor(Color.White);
			canvas.DrawBitmap(originalBitmap, 0, 0, null);
			return whiteBgBitmap;
		}

		public Bitmap GetTransparentSignatureBitmap()
		{
			EnsureSignatureBitmap();
			return mSignatureBitmap;
		}

		/// <summary>
		/// Replaces the drawing with the image, scaled uniformly and centred: a 400×200 image in an
		/// 800×600 view is scaled by 2 to 800×400 and placed 100 px from the top.
		/// </summary>
		public void SetSignatureBitmap(Bitmap signature)
		{
			Clear();
			EnsureSignatureBitmap();

			var origRect = new RectF();
			var dstRect = new RectF();
			var bitmapWidth = signature.Width;
			var bitmapHeight = signature.Height;
			var width = Width;
			var height = Height;
			origRect.Set(0, 0, bitmapWidth, bitmapHeight);
			dstRect.Set(0, 0, width, height);

			var m = new Matrix();
			m.SetRectToRect(origRect, dstRect, Matrix.ScaleToFit.Center);
			var canvas = new Canvas(mSignatureBitmap);
			canvas.DrawBitmap(signature, m, null);
			SetIsEmpty(false);
			Invalidate();
		}

		void EnsureSignatureBitmap()
		{
			if (mSignatureBitmap == null)
			{
				mSignatureBitmap = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
				mSignatureBitmapCanvas = new Canvas(mSignatureBitmap);
			}
		}

        public bool IsWriteMode()
        {
			return writeMode;

        }

		/// <summary>
		/// With write mode off the drawing stays visible, but OnTouchEvent ignores touches.
		/// </summary>
		public void SetWriteMode(bool writeMode)
        {
			this.writeMode = writeMode;
        }
	}

	public class TimedPoint
	{
		public float X { get; private set; }

		public float Y { get; private set; }

		public long Timestamp { get; private set; }

		public TimedPoint(float x, float y)
		{
			X = x;
			Y = y;
			// DateTime.Now.Ticks counts 100-nanosecond units, so 10,000 ticks make one
			// millisecond.
			Timestamp = DateTime.Now.Ticks;
		}

		public float VelocityFrom(TimedPoint start)
		{
			try
			{
				// The elapsed ticks are divided as integers, so the time is cut to whole
				// milliseconds: 20 px over 25,000 ticks is 20 / 2 = 10 px per ms.
				var velocity = this.DistanceTo(start) / ((Timestamp- start.Timestamp) / 10000);
				return velocity;
			}
			catch
            {
				return 0;
            }
		}

		public float DistanceTo(TimedPoint point)
		{
			return (float)System.Math.Sqrt(System.Math.Pow(point.X - X, 2) + System.Math.Pow(point.Y - Y, 2));
		}
	}
} 
