/*
 * Project-level operations: create, open, save and close projects, add chapters and sections,
 * create, update, clone and resolve styles, and load a section's FlowDocument.
 */
using System;
using ZentaRa.Model;
using System.Windows.Documents;
using CalsaLix.Common.Model;
using System.Windows;

namespace ZentaRa.Services
{
    /// <summary>
    /// Flags enum: None is 0, meaning no license, and OGL is 1; any further license needs its own
    /// power of two so values combine bitwise.
    /// </summary>
    [Flags]
    public enum ProjectLicense
    {
        None = 0,
        OGL = 1
    }

    public interface IProjectService
    {
        PublisherSection CreateSection(PublisherChapter currentChapter);
        PublisherChapter CreateChapter(PublisherChapter currentChapter);
        SniperStyle CreateStyle(StyleTarget target);
        SniperStyle UpdateStyleSetter(SniperStyle style, DependencyProperty property, object value);
        SniperStyle CloneStyle(SniperStyle style);
        SniperStyle GetWorkingStyle(SniperStyle style);
        SniperStyle GetBaseStyle(SniperStyle workingStyle);
        FlowDocument GetDocument(PublisherSection section);
        bool CloseProject();
        void OpenProject(string projectFile);
        void OpenProject(string projectFile, Action<string> onError);
        void CreateProject(string title, string projectFolder, string projectFile, ProjectLicense license);
        Project CurrentProject { get; }
        void SaveProject();
    }
}
