// Stand-in for the program's colour database: the colour data source, its factory and the key of
// a colour.
using System;
using System.Collections;
using AlraLio.ColorEnumerations;
using ATSIICore.Inks;
using ATSIICore.Targets;
using ColorBar;

namespace ATSIICore.ColorLibrary
{
    /// <summary>
    /// The libraries (colour groups) and their colours. Only the members that the Target Library
    /// uses are required; the others are not supported unless a source overrides them.
    /// </summary>
    public abstract class ColorDataSource
    {
        public abstract int AddColorGroup(string strColorGroupName);
        public abstract int RenameColorGroup(string strCurrentName, string strNewName);
        public abstract ArrayList ListColorGroupNames();
        public abstract bool CanDeleteColorGroup(string strColorGroupName);
        public abstract void DeleteColorGroup(string strColorGroupName);
        public abstract ArrayList ListTargetColorNames(string strColorGroupName, EPatchType ePatchType);
        public abstract bool CanDeleteColor(string strColorGroupName, string strColorName);
        public abstract void DeleteColor(string strColorGroupName, string strColorName);

        public virtual int AddColor(string strGroupName, Ink ink)
        {
            throw new NotSupportedException();
        }

        public virtual ArrayList ListInkNames(string strColorGroupName)
        {
            throw new NotSupportedException();
        }

        public virtual Ink LoadInk(string strColorGroupName, string strColorName)
        {
            throw new NotSupportedException();
        }

        public virtual InkDefinition LoadInkDefinition(string name)
        {
            throw new NotSupportedException();
        }

        public virtual TargetColor LoadTargetColor(string strColorName, string strColorGroupName)
        {
            throw new NotSupportedException();
        }

        public virtual int RenameTargetColor(string strColorGroupName, string strColorName, string strNewColorName)
        {
            throw new NotSupportedException();
        }

        public virtual int StoreInkDefinition(InkDefinition inkDefn)
        {
            throw new NotSupportedException();
        }

        public virtual bool HasTargetColor(string strColorName, string strColorGroupName)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Hands out the colour data source of the program.
    /// </summary>
    public class ColorDataSourceFactory
    {
        private readonly ColorDataSource m_colorDataSource;

        public ColorDataSourceFactory(ColorDataSource colorDataSource)
        {
            m_colorDataSource = colorDataSource;
        }

        protected ColorDataSourceFactory()
        {
        }

        /// <summary>
        /// The source of template colours; one store serves every illuminant/observer and density
        /// status here.
        /// </summary>
        public virtual ColorDataSource CreateTemplateColorDataSource(EIllumObs illumObs, EDensityStatus densityStatus, EApplicationType applicationType)
        {
            return m_colorDataSource;
        }
    }

    /// <summary>
    /// A colour's name and the name of its library; equal by value.
    /// </summary>
    public struct ColorKey
    {
        public readonly string ColorName;
        public readonly string ColorGroupName;

        public ColorKey(string colorName, string colorGroupName)
        {
            ColorName = colorName;
            ColorGroupName = colorGroupName;
        }
    }
}
