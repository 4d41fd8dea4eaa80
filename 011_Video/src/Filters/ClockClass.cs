/*
 * Implements a DirectShow reference clock whose time is a seconds counter advanced at an
 * adjustable speed, with support for single steps. The constructor starts a thread that roughly
 * every millisecond, under a lock on the instance, adds elapsed wall time multiplied by Speed to
 * the counter. The same pass signals the one pending event once its target time is reached or a
 * step is queued. AdviseTime either signals at once or stores a single event and target time,
 * replacing any earlier wait. GetTime reports the counter in 100-nanosecond units, and Dispose
 * sets the flag that ends the thread's loop.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using DirectShowLib;

namespace Video.Filters
{
  public class ClockClass : IReferenceClock
  {
    [DllImport("Kernel32.DLL")]
    static extern bool SetEvent(IntPtr hEvent);

    /// <summary>
    /// DirectShow reference times are in 100-nanosecond units, so multiplying seconds by this
    /// converts them; for example, 1.5 s becomes 15,000,000.
    /// </summary>
    private const long	TIME_FACTOR	= 10000000L;

    public void Dispose()
    {
      // Ends the loop in ClockRoutine after its current pass; the thread is not joined here.
      closed = true;
    }
    // Собственно, часы
    private double time = 0;
    private DateTime lstTime = DateTime.Now;
    /// <summary>
    /// Zero speed freezes the clock, so waits complete only through stepping; a speed of 2.0 runs
    /// it at twice the wall-clock rate.
    /// </summary>
    private double speed = 0;
    // По этому параметру определяем текущее время
    public double Time
    {
      get
      {
        return time;
      }
      set
      {
        time = value;
      }
    }
    // На какой скорости идут "часики"
    public double Speed
    {
      get
      {
        return speed;
      }
      set
      {
        speed = value;
      }
    }
    /// <summary>
    /// Releases the pending wait at once if there is one; otherwise it banks a step that lets the
    /// next wait fire regardless of its target time.
    /// </summary>
    public void StepOne()
    {
      // Если кто-то ждет конкретно - говорим ему, что он дождался
      if (targetEvent != IntPtr.Zero)
      {
        SetEvent(targetEvent);
        targetEvent = IntPtr.Zero;
      }
      // в противном случае просто делаем шаг вперед
      else
        step++;
    }

    Thread thClock;
    public ClockClass()
    {
      // Because the thread starts in the constructor, the clock runs from creation until Dispose.
      thClock = new Thread(new ThreadStart(ClockRoutine));
      thClock.Start();
    }
    private int step = 0;
    private bool closed = false;
    private bool refreshNeed = false;
    public void ClockRoutine()
    {
      while (closed == false)
      {
        try
        {
          lock(this)
          {
            // Получим время текущее
            TimeSpan ts = DateTime.Now.Subtract(lstTime);
            lstTime = DateTime.Now;
            // For example, 0.002 s of elapsed wall time at speed 0.5 adds 0.001 s.
            time += ts.TotalSeconds * speed;
            // Посмотрим, может кто-то еще ждет
            if (targetEvent != IntPtr.Zero)
            {
              // A queued step releases the wait early and is consumed by that release.
              if (targetTime <= time || step > 0)
              {
                if (step > 0)
                  step--;
                SetEvent(targetEvent);
                targetEvent = IntPtr.Zero;
              }
              refreshNeed = false;
            }
            // Может, не ждет - но все равно отслеживаем состояние
            else
            {
              // MinValue means no target has been set yet, so no refresh is reported.
              if (targetTime == Double.MinValue)
                refreshNeed = false;
              else
                refreshNeed = Math.Abs(targetTime - time) > 10;
            }
          }
        }
        catch
        {
        }
        Thread.Sleep(1);
      }
    }

    public bool NeedRefresh
    {
      get
      {
        return refreshNeed;
      }
    }

    private double targetTime = Double.MinValue;
    private IntPtr targetEvent = IntPtr.Zero;
    public int AdvisePeriodic(long startTime, long periodTime, IntPtr hSemaphore, out int pdwAdviseCookie)
    {
      pdwAdviseCookie = 0;
      return 0;
    }

    public int AdviseTime(long baseTime, long streamTime, IntPtr hEvent, out int pdwAdviseCookie)
    {
      lock(this)
      {
        // Получим время текущее
        TimeSpan ts = DateTime.Now.Subtract(lstTime);
        lstTime = DateTime.Now;
        // Brings the counter up to date before the comparison, as the loop does.
        time += ts.TotalSeconds * speed;

        pdwAdviseCookie = 0;
        // Данное время в секундах
        double newtime = (baseTime + streamTime) / (double)TIME_FACTOR;
        // Если время пришло
        if (newtime <= time || step > 0)
        {
          if (step > 0) // пошаговый режим - пошли на один шаг
            step--;
          // было старое ожидание - освободим
          if (targetEvent != IntPtr.Zero)
            SetEvent(targetEvent);
          targetEvent = IntPtr.Zero;
          SetEvent(hEvent);
        }
        else
        {
          // While the clock runs, a different earlier waiter is released so that only one event is
          // held; at zero speed it is overwritten without being signalled.
          if (targetEvent != IntPtr.Zero && speed > 0 && targetEvent != hEvent)
            SetEvent(targetEvent);
          targetEvent = hEvent;
          targetTime = newtime;
        }
      }

      return 0;
    }
    public int GetTime(out long pTime)
    {
      // Reads the counter without the lock and without advancing it, so the value is as of the
      // last update.
      pTime = (long)(time * TIME_FACTOR);

      return 0;
    }
    public int Unadvise(int dwAdviseCookie)
    {
      return 0;
    }
  }
}
