using System;

namespace Video
{
  /// <summary>
  /// Holds a filter's display name and Guid for selection lists.
  /// </summary>
  public class VideoFilterInfo
  {
    private string	name;
    /// <summary>
    /// Имя фильтра
    /// </summary>
    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
      }
    }

    private Guid	guid	= Guid.Empty;
    /// <summary>
    /// Guid фильтра
    /// </summary>
    public Guid FilterGuid
    {
      get
      {
        return guid;
      }
      set
      {
        guid = value;
      }
    }

    /// <summary>
    /// Текстовое представление
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // Lists show the name only, which may be null if it was never set.
      return name;
    }
  }
}
