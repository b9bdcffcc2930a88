/*
 * Plain data holder for an event's id, title and colour.
 */
using Android.Graphics;

namespace Diarium
{
  public class Event
  {
    public int ID { get; set; }

    public string Title { get; set; }

    public Color Color { get; set; }
  }
}
