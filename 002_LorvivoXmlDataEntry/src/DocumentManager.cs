/*
 * Holds the current template model, the Record derived from it, the user document item tree and
 * the file path. Setting a new template model resets the Record and the path and creates an empty
 * user document. Replacing the document raises UserDocumentChanged. Saving and validating both
 * rebuild an XmlDocument from the item tree. Saving backs up the old file and writes the new one,
 * while validation checks the rebuilt document against the template's schema set.
 */
using Lorvivo.XmlDataEntry.Configuration;
using Lorvivo.XmlDataEntry.RecordModel;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace Lorvivo.XmlDataEntry
{
    public class DocumentManager
    {
        private TemplateModelDocument _templateModel;
        private UserDocumentModelItem _userDocumentModel;
        private Record _record;
        private string _filepath;

        public event EventHandler UserDocumentChanged;

        public string Filepath
        {
            get
            {
                if ( string.IsNullOrEmpty( _filepath ) )
                {
                    // By default this is <UserDocumentsDirectory>\<Id>\<Id>.xml. For Id "R1" that
                    // is ...\LORVIVO\R1\R1\R1.xml. The value is cached once computed.
                    _filepath = Path.Combine( ApplicationController.Instance.UserDocumentsDirectory, Record.Id );
                    _filepath = Path.Combine( _filepath, Record.Id + ".xml" );
                }
                return _filepath;
            }
            // Set only after a successful open or save.
            private set { _filepath = value; }
        }

        public TemplateModelDocument TemplateModel
        {
            get { return _templateModel; }
            set
            {
                // Reassigning the same instance does nothing. A different one discards the current
                // user document, even one with unsaved changes.
                if ( !ReferenceEquals( value, _templateModel ) )
                {
                    _templateModel = value;
                    OnTemplateModelChanged();
                }
            }
        }

        public UserDocumentModelItem UserDocumentModel
        {
            get => _userDocumentModel;
            private set
            {
                // The event fires only when the instance actually changes.
                if ( !ReferenceEquals( value, _userDocumentModel ) )
                {
                    _userDocumentModel = value;
                    OnUserDocumentChanged();
                }
            }
        }

        /// <summary>
        /// Null until a template model has been set, and properties that read Record.Id throw
        /// before then.
        /// </summary>
        public Record Record => _record;

        public void CreateUserDocument()
        {
            UserDocumentModel = UserDocument.CreateUserDocument( TemplateModel );
        }

        public void OpenUserDocument( string fileName )
        {
            // Filepath is set only once the file has parsed, so a failed open leaves it naming the
            // document still shown; it is set before the document changes, for its handlers.
            var userDocumentModel = UserDocument.OpenUserDocument( TemplateModel, fileName );
            Filepath = fileName;
            UserDocumentModel = userDocumentModel;
        }

        public void SaveUserDocument( string fileName )
        {
            var userDocument = new XmlDocument();
            userDocument.CreateXmlDeclaration( "1.0", "UTF-8", null );

            BuildXmlDocument( userDocument, UserDocumentModel );

            // A file being overwritten is copied to the backup folder first.
            new BackupManager().BackupFile( fileName );
            userDocument.Save( fileName );
            // Reached only when Save succeeded, so a failed write leaves the document dirty and
            // the path unchanged.
            UserDocumentModel.MarkAsClean();

            Filepath = fileName;
        }

        /// <summary>
        /// Because a handler is supplied, schema errors and warnings are collected instead of
        /// thrown. An empty list means the rebuilt document matched the schema set.
        /// </summary>
        public List< ValidationEventArgs > ValidateDocument()
        {
            var errors = new List< ValidationEventArgs >();

            var userDocument = new XmlDocument();
            userDocument.CreateXmlDeclaration( "1.0", "UTF-8", null );

            BuildXmlDocument( userDocument, UserDocumentModel );

            userDocument.Schemas = TemplateModel.SchemaSet;
            userDocument.Validate( ( sender, e ) => errors.Add( e ) );

            return errors;
        }

        // Private

        private void BuildXmlDocument( XmlNode node, UserDocumentModelItem userDocumentItem )
        {
            // Create the document fragment

            var doc = node as XmlDocument ?? node.OwnerDocument;

            if ( userDocumentItem.TemplateItem.ItemType == TemplateModelItemType.Attribute )
            {
                // Create the attribute

                var attribute = doc.CreateAttribute( userDocumentItem.Name );
                attribute.Value = userDocumentItem.Value;
                // Attribute items are appended to their parent element's attribute collection.
                node.Attributes.Append( attribute );
            }
            else
            {
                // Is this just a text element

                if ( userDocumentItem.TemplateItem.Items.Count == 0 )
                {
                    // Optional leaf elements with a null or blank value are left out. A required
                    // one is written even when empty, for example an empty <Id/> with MinOccurs 1
                    // and a null value.
                    if ( userDocumentItem.TemplateItem.MinOccurs > 0 || !string.IsNullOrWhiteSpace( userDocumentItem.Value ) )
                    {
                        var element = doc.CreateElement( userDocumentItem.Name );
                        node.AppendChild( element );

                        if ( userDocumentItem.Value != null )
                        {
                            // A CData hint writes the value as a CDATA section instead of escaped
                            // text.
                            if ( userDocumentItem.TemplateItem.Hint != null && userDocumentItem.TemplateItem.Hint.CData )
                            {
                                var cdatasection = doc.CreateCDataSection( userDocumentItem.Value );
                                element.AppendChild( cdatasection );
                            }
                            else
                            {
                                // An empty value leaves the element with no child node.
                                if ( string.IsNullOrEmpty( userDocumentItem.Value ) )
                                {
                                    doc.CreateTextNode( null );
                                }
                                else
                                {
                                    var text = doc.CreateTextNode( userDocumentItem.Value );
                                    element.AppendChild( text );
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Create this element with a child node

                    var element = doc.CreateElement( userDocumentItem.Name );
                    node.AppendChild( element );

                    // Append all children

                    foreach ( var item in userDocumentItem.Items )
                    {
                        BuildXmlDocument( element, item );
                    }
                }
            }
        }

        private void OnTemplateModelChanged()
        {
            _record = new Record( _templateModel, RecordSection.Settings.Code );
            // The default path follows the new Record.
            _filepath = null;
            CreateUserDocument();
        }

        protected virtual void OnUserDocumentChanged()
        {
            UserDocumentChanged?.Invoke( this, EventArgs.Empty );
        }
    }
}
