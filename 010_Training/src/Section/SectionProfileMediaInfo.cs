/*
 * Stores one media item's length, file path and media type as XML elements, and raises onChange
 * only when the length is set. Clone builds a copy through the property setters, so the copy
 * carries the values but none of the handlers.
 */
using System.Xml.Serialization;

namespace Training.Section
{
  public delegate void SectionProfileMediaInfoAction(SectionProfileMediaInfo node);

  public class SectionProfileMediaInfo
  {
    double lenght = 0;
    string path = "";
    /// <summary>
    /// Sound is the type kept when the parameterless constructor is used, as XmlSerializer does.
    /// </summary>
    private SectionMediaType type = SectionMediaType.Sound;
    public SectionProfileMediaInfo()
    {
    }
    public SectionProfileMediaInfo(double lenght, string path, SectionMediaType t)
    {
      this.lenght = lenght;
      this.path = path;
      this.type = t;
    }
    /// <summary>
    /// критерии прекращения демонстрации (Глобальный параметр узла)
    /// </summary>
    [XmlElement]
    public double Lenght
    {
      get { return lenght; }
      set
      {
        lenght = value;
        // The null check skips notification when no handler is attached.
        if (onChange != null)
          onChange(this);///Страховка от несонаписанного элемента
      }
    }


    [XmlElement]
    public SectionMediaType MediaType
    {
      get { return type; }
      set
      {
        // Unlike Lenght, changing the type raises no onChange.
        type = value;
      }
    }
    [XmlElement]
    public string FilePath
    {
      get
      {
        return path;
      }
      set
      {
        path = value;
      }
    }
    public event SectionProfileMediaInfoAction onChange;
    /// <summary>
    /// The copy gets no onChange handlers, so its later changes notify nobody.
    /// </summary>
    public SectionProfileMediaInfo Clone()
    {
      SectionProfileMediaInfo result = new SectionProfileMediaInfo();
      result.FilePath = this.FilePath;
      result.Lenght = this.Lenght;
      result.MediaType = this.MediaType;
      return result;
    }
  }
}
